/*
 * A container base that derives from TvOSContainer and adds no members.
 */
namespace BRINOLIO.UI.TvOS.HeroChooserFunction
{
	public class HeroChooserFunctionContainerBase : TvOSContainer
	{
		public HeroChooserFunctionContainerBase() : base() { }
	}
}
