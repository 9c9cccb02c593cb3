/*
 * Fills a level progress bar for experience gained. The new total is split into the level reached,
 * the experience inside that level and the amount that level needs. The bar is then set twice:
 * first to the fraction before the gain, then to the fraction after it. The labels show the level
 * range and the localized numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Database.Managers;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {

    public class ExperienceComponent : ProgressComponent {

        public TextComponent fromLevel;
        public TextComponent toLevel;

        public TextComponent experienceDelta;
        public TextComponent experienceOnLevel;

        public LocalizationKey keyDeltaExp;
        public LocalizationKey keyLevelExp;

        public void SetInfo(int oldExperience, int newExperience) {

            var deltaExp = newExperience - oldExperience;

            int exp;
            int expNext;
            var level = Math.GetLevelFromExperience(newExperience, out exp, out expNext);
            
            // For example, exp 30, expNext 100 and a gain of 20 give 0.1 on the first call and 0.3
            // on the second.
            this.SetValue((float)(exp - deltaExp) / expNext, true, null);
            this.SetValue((float)exp / expNext, false, null);

            // Both labels come from the level after the gain: the level reached and the one after
            // it.
            this.fromLevel.SetValue(level);
            this.toLevel.SetValue(level + 1);

            this.experienceOnLevel.SetText(this.keyLevelExp, exp, expNext);
            this.experienceDelta.SetText(this.keyDeltaExp, deltaExp);
        }

    }
}
