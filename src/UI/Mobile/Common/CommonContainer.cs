/*
 * Empty container class for common mobile screens. It adds nothing to its base.
 */
namespace BRINOLIO.UI.Mobile.Common
{
    public class CommonContainer : CommonContainerBase
    {
        public CommonContainer() : base() { }
    }
}
