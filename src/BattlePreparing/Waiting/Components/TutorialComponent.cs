/*
 * Sets this component's text to the campaign's tip whenever it begins to show while a campaign is
 * active, on top of the base race-dependent image behaviour.
 */
using BRINOLIO.Managers;
using BRINOLIO.UI.Components;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.BattlePreparing.Waiting.Components {
    public class TutorialComponent : RaceChangedImageComponent {

        public TextComponent text;

        public override void OnShowBegin() {
            base.OnShowBegin();

            // With no active campaign the text is left as it was.
            if (CampaignManager.IsActive() == true) {

                this.SetText(CampaignManager.GetTipText());

            }
        }

        public void SetText(LocalizationKey text) {
            this.text.SetText(text);
        }

    }
}
