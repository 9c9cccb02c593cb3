/*
 * An empty subclass of ShopFunctionContainerBase that adds no members.
 */
namespace BRINOLIO.UI.Functions.ShopFunction
{
	public class ShopFunctionContainer : ShopFunctionContainerBase
	{
	}
}
