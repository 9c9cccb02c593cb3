/*
 * Screen for a missing network connection; the locked flag from OnParametersPass decides which of
 * two layout containers is visible.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.NoInternet
{
    using BRINOLIO.UI.Mobile.Components;

    public class NoInternetScreen : NoInternetScreenBase
    {
        private UI_W.WindowLayoutElement lockedContainer;
        private UI_W.WindowLayoutElement iconContainer;
        private bool locked;

        public void OnParametersPass(bool locked)
        {
            this.locked = locked;
        }

        public override void OnInit()
        {
            base.OnInit();

            // Tag2 holds the locked content and Tag3 holds the icon, as OnShowBegin uses them.
            this.lockedContainer = GetLayoutContainer(UI_W.LayoutTag.Tag2);
            this.iconContainer = GetLayoutContainer(UI_W.LayoutTag.Tag3);
        }

        public override void OnShowBegin()
        {
            const bool KEY = true;

            base.OnShowBegin();

            // Exactly one of the two containers is shown: locked true shows the Tag2 container,
            // and false shows the Tag3 container.
            this.lockedContainer.ShowHide(this.locked == KEY);
            this.iconContainer.ShowHide(this.locked != KEY);
        }
    }
}
