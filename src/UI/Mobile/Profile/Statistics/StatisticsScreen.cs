/*
 * Profile statistics window with a hero grid, a statistics grid and an "all" toggle. OnInit wires
 * the back button, the hero selection callback and the all button. On show, the hero grid is
 * rebuilt with no selection and the all button is pressed, so overall statistics appear first.
 * Selecting a hero unchecks the toggle and shows that hero's statistics. Pressing the toggle
 * clears the hero selection and shows the profile totals. The profile must arrive through
 * OnParametersPass before showing.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Mobile.Profile.Statistics.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.Mobile.Profile.Statistics
{
    public class StatisticsScreen : StatisticsScreenBase
    {
        private ButtonComponent backButton;
        private HeroesGridComponent heroesGrid;
        private StatisticGridComponent statisticGrid;
        private CheckboxButtonComponent allButton;
        private IProfile profile;

        public void OnParametersPass(IProfile profile)
        {
            this.profile = profile;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out backButton);
            this.backButton.SetCallback(this.events.backButtonBehaviour.Call);
            this.GetLayoutComponent(out heroesGrid);
            this.heroesGrid.SetCallback(this.DoSelectHero);
            this.GetLayoutComponent(out statisticGrid);
            this.GetLayoutComponent(out allButton);
            this.allButton.SetCallback(this.DoShowAll);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            this.UpdateAll();

            // This simulates a press of the all button, which OnInit wired to DoShowAll, so the
            // profile totals load by default.
            this.allButton.Click();
        }


        public void UpdateAll()
        {
            this.SetInfo(this.profile);
        }

        public void SetInfo(IProfile profile)
        {
            this.profile = profile;

            this.heroesGrid.SetInfo(profile);
        }

        public void DoSelectHero(HeroesManager.HeroItem heroItem)
        {
            UnityEngine.Debug.Log(heroItem.info);

            this.allButton.SetUnchecked();

            // The hero's statistics are looked up on the current profile by the hero's info.
            ProfileHero heroItemStat = this.profile.GetHeroItem(heroItem.info);

            this.statisticGrid.SetInfo(heroItemStat.statistic);
        }
        
        public void DoShowAll()
        {
            UnityEngine.Debug.Log("DoShowAll");
            
            this.allButton.SetChecked();            
            // Passing -1 clears the hero highlight so only the all toggle appears active.
            this.heroesGrid.Select(-1);
            
            this.statisticGrid.SetInfo(this.profile.stat);
        }
    }
}
