/*
 * Avatars screen whose own code only wires its back button to the container's shared back-button
 * behaviour, after the base initialisation.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.Profile.Avatars
{
    using BRINOLIO.UI.Mobile.Profile;

    public class AvatarsScreen : AvatarsScreenBase
    {
        private UI_WC.ButtonComponent backButton;

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out this.backButton);
            this.backButton.SetCallback(() => events.backButtonBehaviour.Call());
        }
    }
}
