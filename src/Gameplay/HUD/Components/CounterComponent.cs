/*
 * Shows a HUD counter as either a number or a text, and plays a randomly chosen run animation when
 * the seconds value passed in changes. All three setters share lastValue as a gate, so calls that
 * repeat the same seconds value change nothing and can safely be made every frame. SetMod fills a
 * separate task label with the database's localized description for a mod type.
 */
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay.Modules.Mods;
using UnityEngine;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Gameplay.HUD.Components
{
    public class CounterComponent : TextComponent
    {
        private const string ANIMATOR_RUN_TRIGGER = "Run";
        private const string ANIMATOR_RUN_INDEX = "Index";

        public TextComponent taskText;
        public Animator animator;
        public int maxIndex = 4;

        /// <summary>
        /// Starts at 0, so a first call with seconds equal to 0 neither animates nor updates the
        /// shown value.
        /// </summary>
        private int lastValue;

        public void SetMod(ModType modType)
        {
            taskText.SetText(DatabaseManager.GetSource<UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey>(db => db.GetModTypeDescriptionLocalization(modType)));
        }


        public void SetCounterValue(int value, int seconds)
        {
            if (this.lastValue != seconds)
            {
                this.lastValue = seconds;
                this.ChangeAnimation();

                this.SetValue(value);
            }
        }

        public void SetCounterText(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, int seconds)
        {
            if (this.lastValue != seconds)
            {
                this.lastValue = seconds;
                this.ChangeAnimation();

                this.SetText(text);
            }
        }

        public void SetCounterText(string text, int seconds)
        {
            if (this.lastValue != seconds)
            {
                this.lastValue = seconds;
                this.ChangeAnimation();

                this.SetText(text);
            }
        }

        /// <summary>
        /// Picks a random animation variant and fires it. Random.Range with int arguments excludes
        /// the upper bound, so with maxIndex 4 the Index parameter is 0, 1, 2 or 3.
        /// </summary>
        public void ChangeAnimation()
        {
            this.animator.SetInteger(ANIMATOR_RUN_INDEX, Random.Range(0, this.maxIndex));
            this.animator.SetTrigger(ANIMATOR_RUN_TRIGGER);
        }

    }
}
