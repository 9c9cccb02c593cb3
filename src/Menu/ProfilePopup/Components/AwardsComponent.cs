/*
 * Builds a vertical award track in which each award sits at a height proportional to its
 * experience, then shows the local player's progress along it. Init loads all awards and the
 * player's own awards, sizes the track and lays out the cells; it runs from OnInit and from the
 * editor context menu. OnShowEnd computes the progress fraction, sets the progress bar and scrolls
 * so that this fraction sits mid-view. The scroll listener toggles the top and bottom indicators.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using System.Collections.Generic;
using BRINOLIO.Database;
using System.Linq;

namespace BRINOLIO.Menu.ProfilePopup.Components {

    public class AwardsComponent : ListComponent {
        
        public TextComponent handleText;
        public LocalizationKey keyHandleText;

        public ProgressComponent progress;

        public RectTransform root;

        public RectTransform rect;

        public float step = 50f;

        private List<AwardsInfo.Item> allAwardItems = new List<AwardsInfo.Item>();
        private List<AwardInfo> myAwards = new List<AwardInfo>();

        private float progressValue;
        private float scrollValue;

        [ContextMenu("Setup")]
        public void Setup() {
            this.Init();
        }

        public override void OnInit() {

            base.OnInit();

            this.scrollRect.onValueChanged.AddListener(this.OnScrollChanged);

            this.progress.SetCallback(this.OnProgressChanged);

            this.Init();

        }

        public override void OnDeinit(System.Action callback) {

            base.OnDeinit(callback);

            this.scrollRect.onValueChanged.RemoveListener(this.OnScrollChanged);

        }

        /// <summary>
        /// Max is guarded as in Init, so an empty award list yields zero progress here.
        /// </summary>
        public override void OnShowEnd() {
            
            base.OnShowEnd();

            var myExperience = Managers.SocialUtils.GetActive().GetLocalProfile().experience;
            var maxExperience = this.allAwardItems.Count <= 0 ? 0 : this.allAwardItems.Max(x => x.experience.Get());
            // With 30 experience and a largest award of 120, progress is 30/120 = 0.25; the handle
            // text gets these exact numbers only once SetValue completes.
            this.progressValue = maxExperience <= 0 ? 0f : myExperience / (float)maxExperience;
            this.progress.SetValue(this.progressValue, false, () => {

                this.handleText.SetText(this.keyHandleText, myExperience, maxExperience);

            });

            // Shifts the view by half the viewport as a fraction of the content height: progress
            // 0.6, viewport 400 and content 2000 give 0.6 - 0.1 = 0.5.
            this.scrollValue = this.progressValue - (this.scrollRect.transform as RectTransform).rect.size.y * 0.5f / this.scrollRect.content.rect.size.y;
            this.scrollRect.verticalNormalizedPosition = this.scrollValue;

        }
        
        public void Init() {

            this.allAwardItems = Managers.AwardsManager.GetAllAwardItems();
            this.myAwards = Managers.AwardsManager.GetMyAwards();

            var maxExperience = this.allAwardItems.Count <= 0 ? 0 : this.allAwardItems.Max(x => x.experience.Get());
            // The track uses step units per experience point, e.g. 50 × 40 = 2000, matching the
            // cell positions set in the loop below.
            var height = this.step * maxExperience;
            this.rect.sizeDelta = new Vector2(this.rect.sizeDelta.x, height);

            // Generate
            {
                // Clearing first keeps repeated Init calls from stacking duplicate cells.
                this.Clear();

                for (int i = 0; i < this.allAwardItems.Count; ++i) {

                    var awardItemInfo = this.allAwardItems[i];
                    // Whether this award is among the player's own awards decides whether its
                    // button is enabled.
                    var item = awardItemInfo.Contains(this.myAwards);
                    var cell = this.AddItem<AwardItemComponent>();
                    cell.SetInfo(awardItemInfo, item);
                    cell.SetParent(this.root, toParentOrder: true);
                    cell.SetTransformAs();
                    cell.SetPosition(awardItemInfo.experience.Get() * this.step);

                }
            }

        }

        private void OnProgressChanged(float value) {

            var maxExperience = this.allAwardItems.Count <= 0 ? 0 : this.allAwardItems.Max(x => x.experience.Get());

            // Shows the experience that the current fraction stands for, truncated: 0.5 of 120
            // shows 60.
            this.handleText.SetText(this.keyHandleText, (int)(maxExperience * value), maxExperience);

        }

        private void OnScrollChanged(Vector2 scroll) {

            var pos = this.scrollRect.verticalNormalizedPosition;

            // Position 0 is the bottom and 1 the top in Unity's ScrollRect; in between, both
            // indicators appear only when the content is taller than the viewport.
            if (pos <= 0f) {

                this.bottom.Hide();

            } else if (pos >= 1f) {

                this.top.Hide();

            } else {

                var rect = this.scrollRect.content.rect;
                var size = rect.size;
                if (size.y > (this.scrollRect.transform as RectTransform).rect.size.y) {
                    if (pos > 0f) this.bottom.Show();
                    if (pos < 1f) this.top.Show();
                }

            }

        }

    }

}
