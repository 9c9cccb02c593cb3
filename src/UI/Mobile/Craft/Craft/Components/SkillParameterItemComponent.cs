/*
 * One row of a skill's parameter table. It shows the caption and the current value, plus the
 * signed change to the next level when a next level exists and showDelta is on; even rows show a
 * background.
 */
using BRINOLIO.Database;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public class SkillParameterItemComponent : WindowComponent {
        #region components
        public TextComponent caption;
        public TextComponent value;
        public ImageComponent evenBack;
        #endregion

        #region variables
        public bool showDelta = true;
        #endregion

        #region public methods
        public void SetInfo(HeroSlotSkillInfo.UpgradeDescription currentItem, HeroSlotSkillInfo.UpgradeDescription nextItem, bool even) {
            this.caption.SetText(currentItem.keyCaption);
            this.evenBack.ShowHide(even, AppearanceParameters.Default().ReplaceForced(true));

            var value = currentItem.gdValue.Get();
            var valueNext = nextItem == null ? 0f : nextItem.gdValue.Get();
            // For example, 10 now and 12 next gives "+2", while 12 now and 10 next gives "-2": the
            // sign is written out and the absolute value follows it.
            var delta = valueNext - value;
            if (this.showDelta == false) {
                delta = 0;
            }

            if (nextItem == null || delta == 0f) {
                this.value.SetText(currentItem.keyValueNoChange, value);
            } else {
                this.value.SetText(currentItem.keyValue, value, delta > 0f ? string.Format("+{0}", delta) : string.Format("-{0}", Mathf.Abs(delta)));
            }
        }
        #endregion
    }
}
