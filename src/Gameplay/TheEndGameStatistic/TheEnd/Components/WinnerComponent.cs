/*
 * Shows the winner's hero as background by resolving a hero info component through the linker and
 * giving it the info of the player's hero, with true.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using static BRINOLIO.ServerApi.HistoryListTO;
using BRINOLIO.UI.Menu.Components;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {

    public class WinnerComponent : WindowComponent {

        public LinkerComponent background;

        public void SetInfo(HistoryItem.Player info) {

            var heroItem = HeroesManager.GetItem(info.heroClientId);

            var heroInfoComponent = this.background.Get<HeroInfoComponent>();
            heroInfoComponent.SetInfo(heroItem.info, true);
        }
    }
}
