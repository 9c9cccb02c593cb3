/*
 * Hosts the chest-opening cards component for one chest and passes it the drop data when that data
 * arrives. OnParametersPass stores the chest before showing, and OnShowBegin passes it to the
 * component with the local profile. The server's drop comes through SetData: it is forwarded at
 * once if the screen is already shown, otherwise OnShowEnd forwards it. When the component reports
 * the end, the screen hides, and OnHideBegin clears both the chest and the drop so the next show
 * starts fresh.
 */
namespace BRINOLIO.UI.Mobile.Craft.OpenChest {
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using BRINOLIO.UI.Mobile.Craft.OpenChest.Components;
    using BRINOLIO.Database;
    using BRINOLIO.ServerApi;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;

    public class OpenChestScreen : OpenChestScreenBase {
        
        [SerializeField]
        CardsComponent cards;
        
        ChestInfo chestInfo;
        ChestDropResponseTO chestData;

        public OpenChestScreen() {

        }

        public void OnParametersPass(ChestInfo chestInfo) {
            
            this.chestInfo = chestInfo;

        }

        public override void OnInit() {

            base.OnInit();
            this.GetLayoutComponent(out cards, LayoutTag.ROOT);
            
        }

        public override void OnShowBegin() {

            base.OnShowBegin();

            this.UpdateAll();

        }

        public override void OnShowEnd() {

            base.OnShowEnd();

            this.UpdateChestData();

        }

        public override void OnHideBegin() {

            base.OnHideBegin();

            this.chestInfo = null;
            this.chestData = null;
            
        }

        #region UpdateData

        public void UpdateAll() {

            this.SetInfo(SocialUtils.GetActive().GetLocalProfile(), this.chestInfo);
            
        }

        public void UpdateChestData() {

            if (this.chestData != null) {
                
                this.cards.SetData(this.chestData.gold, this.chestData.gems, this.chestData.souls, this.chestData.cards);

            }

        }

        public void SetData(ChestDropResponseTO chestData) {

            this.chestData = chestData;

            // Before the show has ended, the data waits in chestData until OnShowEnd forwards it.
            if (this.GetState() == WindowObjectState.Shown) {

                this.UpdateChestData();

            }

        }

        public void SetInfo(IProfile profile, ChestInfo chestInfo) {

            this.cards.SetInfo(profile, chestInfo, this.OnEnd);

        }

        /// <summary>
        /// Passed to the cards component as onEnd and run after the final tap on the opened chest.
        /// </summary>
        void OnEnd() {

            this.Hide();

        }

        #endregion

    }
    
    public class OpenChestScreenBase : CraftContainer {

    }

}
