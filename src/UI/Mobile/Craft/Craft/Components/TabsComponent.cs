/*
 * Pairs each tab button with its content page. Selecting a tab disables its button and shows its
 * page, and re-enables and hides the tab that was selected before. SetInfo gives item i skill slot
 * i - 1, so item 0 gets -1 (no skill) and later items map to skills 0, 1 and so on. Each time the
 * component is shown, it selects tab 0 immediately.
 */
using System;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public class TabsComponent : WindowComponent {
        [Serializable]
        public class Item {
            #region components
            public TabItemComponent button;
            public TabContentComponent content;
            #endregion

            #region public methods
            public void SetInfo(IProfile profile, ProfileHero profileHero, int skillSlotIndex) {
                this.button.SetInfo(profile, profileHero, skillSlotIndex);
                this.content.SetInfo(profile, profileHero, skillSlotIndex);
            }

            public void SetCallback(Action callback) {
                this.button.SetCallback(callback);
            }

            public void Show(bool immediately = false) {
                this.button.SetDisabled();
                this.content.Show(AppearanceParameters.Default().ReplaceImmediately(immediately));
            }

            public void Hide() {
                this.button.SetEnabled();
                this.content.Hide();
            }
            #endregion
        }

        #region components
        public Item[] items;
        #endregion

        #region variables
        /// <summary>
        /// -1 means no tab is selected yet, so the first SelectTab has nothing to hide.
        /// </summary>
        private int selectedIndex = -1;
        #endregion

        #region base calls
        public override void OnShowBegin() {
            base.OnShowBegin();
            SelectTab(0, true);
        }
        #endregion

        #region public methods
        public void SetInfo(IProfile profile, ProfileHero profileHero) {
            for (var i = 0; i < this.items.Length; ++i) {
                var index = i;
                var skillSlotIndex = i - 1;
                this.items[i].SetInfo(profile, profileHero, skillSlotIndex);
                // index is copied on each iteration, so each callback selects its own tab.
                this.items[i].SetCallback(() => SelectTab(index));
            }
        }

        public void SelectTab(int index, bool immediately = false) {
            if (this.selectedIndex >= 0 && this.selectedIndex < this.items.Length) {
                this.items[this.selectedIndex].Hide();
            }

            this.items[index].Show(immediately);
            this.selectedIndex = index;
        }
        #endregion
    }
}
