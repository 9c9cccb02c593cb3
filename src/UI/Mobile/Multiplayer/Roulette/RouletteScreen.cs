/*
 * Screen that hosts the roulette. OnParametersPass stores the heroes, and OnInit finds the
 * RouletteComponent. OnShowBegin hands the heroes and OnComplete to that component, which starts
 * the first spin at once. When the player presses the roulette's close button, OnComplete hides
 * this screen.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.Multiplayer.Roulette
{
    using BRINOLIO.Database;
    using BRINOLIO.Managers;
    using BRINOLIO.Menu.MainTab.Components;
    using BRINOLIO.UI.Mobile.Components;
    using BRINOLIO.UI.Mobile.Multiplayer;
    using BRINOLIO.UI.Mobile.Multiplayer.Roulette.Components;
    using BRINOLIO.UI.Mobile.Profile.Things.Components;
    using UI_WP_L = UI_WP.Localization;

    public class RouletteScreen : BRINOLIO.UI.Mobile.Multiplayer.Roulette.RouletteScreenBase
    {
        private RouletteComponent roulette;

        // Attributes
        private HeroInfo[] heroInfos;
        
        public void OnParametersPass(HeroInfo[] heroInfos)
        {
            this.heroInfos = heroInfos;
        }
        
        public override void OnInit()
        {
            base.OnInit();

            // LayoutComponents
            this.GetLayoutComponent(out this.roulette);
        }
        
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // OnParametersPass must have run before showing, since SetInfo reads the heroes
            // without a null check.
            this.roulette.SetInfo(this.heroInfos, this.OnComplete);
        }

        public void OnComplete()
        {
            Debug.Log("OnComplete");
            this.Hide();
        }
    }
}
