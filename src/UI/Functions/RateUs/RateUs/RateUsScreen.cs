/*
 * A rating window where the user picks stars and then confirms or declines. Confirm stays disabled
 * until a star is tapped. An answer already stored for the current rating version makes the window
 * skip straight to the result screen. On confirm the answer is saved, the star count goes to
 * analytics, and three stars or fewer leads to the mail screen while more leads to the store;
 * declining goes to the result screen.
 */
namespace BRINOLIO.UI.Functions.RateUs.RateUs
{
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Modules;
    using UnityEngine.UI.Windows.Plugins.GameData;
    using UnityEngine.UI.Windows.Plugins.Analytics;

    public class RateUsScreen : RateUsScreenBase
    {

        private ButtonComponent buttonNo;

        private ButtonComponent buttonYes;

        private BRINOLIO.UI.Functions.RateUs.RateUs.Components.StarsComponent stars;

        public override void OnInit()
        {
            base.OnInit();
            
            this.GetLayoutComponent(out this.buttonNo, LayoutTag.Tag5);
            this.GetLayoutComponent(out this.buttonYes, LayoutTag.Tag6);
            this.GetLayoutComponent(out this.stars, LayoutTag.Tag0);

            this.buttonNo.SetCallback(this.OnNo);
            this.buttonYes.SetCallback(this.OnYes);
            this.stars.SetCallback(stars => this.buttonYes.SetEnabled());
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            this.stars.SetStars(0);
            // This must follow SetStars(0), whose listener call enables the button; in the other
            // order confirm would start enabled with no stars.
            this.buttonYes.SetDisabled();
            
            // The key embeds the game-data version, so raising that value asks again; for example,
            // version 2 gives Temp.RateUs.2.Answer.
            var key = string.Format( "Temp.RateUs.{0}.Answer", GameDataSystem.Get( new GDInt( "RateUs|Version" ) ) );
            var answer = PlayerPrefs.GetInt( key, 0 ) == 1;

            if ( answer == true )
            {
                this.Hide(() => this.FlowResult(), true, true);
            }

        }

        private void OnYes()
        {
            var key = string.Format( "Temp.RateUs.{0}.Answer", GameDataSystem.Get( new GDInt( "RateUs|Version" ) ) );
            PlayerPrefs.SetInt( key, 1 );

            int count = this.stars.GetStars();
            Analytics.SendEvent("RateUs", "Stars", count.ToString());

            // For example, 3 stars goes to the mail screen and 4 goes to the store.
            if (count <= 3)
            {
                this.FlowHideEmailUs();
            }
            else
            {
                this.FlowHideStore();
            }
        }

        private void OnNo()
        {
            this.FlowHideResult();
        }
    }
}
