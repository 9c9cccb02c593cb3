/*
 * List of leagues, with one item per LeagueInfo. Only the item at selectedIndex is marked as
 * selected.
 */
using BRINOLIO.Database;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Common.Leagues.Components
{
    public class LeaguesComponent : ListComponent
    {
        public void SetInfo(LeagueInfo[] leagueInfos, int selectedIndex)
        {
            base.SetItems<LeaguesItemComponent>(leagueInfos.Length, (item, index) =>
            {
                item.SetInfo(leagueInfos[index], selectedIndex == index);
                // The visibility from the item's SetInfo (the league's visibleInList flag) is
                // applied again after setup.
                item.ShowHide(item.showOnStart);
            });
        }
    }
}
