/*
 * Grid of selectable heroes that keeps one selected index and reports selections to a single
 * callback. Each selection change rebuilds the whole list, so cells always reflect selectedIndex.
 * Only heroes with a positive client id are listed. An index of -1 means no hero is highlighted.
 */
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.UI.Mobile.Profile.Statistics.Components
{
    public class HeroesGridComponent : WindowComponent
    {
        public ListComponent list;

        /// <summary>
        /// Setting a profile always clears the selection before rebuilding.
        /// </summary>
        public void SetInfo(IProfile profile)
        {
            this.profile = profile;

            this.selectedIndex = -1;
            this.UpdateAll();
        }

        public void UpdateAll()
        {
            this.UpdateView(this.profile);
        }
		
		public void SetCallback(Action<HeroesManager.HeroItem> onSelect)
        {
            this.onSelect = onSelect;
        }

        /// <summary>
        /// Passing -1 clears the highlight. Any other index highlights that position after the full
        /// rebuild.
        /// </summary>
        public void Select(int index)
        {
            this.selectedIndex = index;

            this.UpdateAll();
        }

        public void UpdateView(IProfile profile)
        {
            var heroes = HeroesManager.GetItems((x) =>
            {
                return x.info.clientId > 0;
            });

            // Cells may be reused between rebuilds. Removing old callbacks first keeps a cell from
            // firing handlers left over from earlier rebuilds.
            this.list.SetItems<HeroGridItemComponent>(heroes.Length, (item, index) =>
            {
                HeroesManager.HeroItem heroItem = heroes[index];

                item.RemoveAllCallbacks();
                item.SetInfo(profile, heroItem, this.selectedIndex == index);
                item.SetCallback(() =>
                {
                    this.DoSelectHero(index, item, heroItem);
                });
            });
        }

        /// <summary>
        /// The highlight is updated before onSelect runs. For example, clicking the third hero sets
        /// selectedIndex to 2, rebuilds the grid, then reports that hero.
        /// </summary>
        public void DoSelectHero(int index,
                                 HeroGridItemComponent item,
                                 HeroesManager.HeroItem heroItem)
        {
            UnityEngine.Debug.Log(heroItem.info);
            this.Select(index);

            if (this.onSelect != null) this.onSelect(heroItem);
        }

        private int selectedIndex = -1;
        private IProfile profile;
        private Action<HeroesManager.HeroItem> onSelect;

    }
}
