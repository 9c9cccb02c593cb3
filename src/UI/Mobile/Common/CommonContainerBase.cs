/*
 * Empty base class for common mobile containers. It adds nothing to MobileContainer.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Common
{
    public class CommonContainerBase : MobileContainer
    {
        public CommonContainerBase() : base() { }
    }
}
