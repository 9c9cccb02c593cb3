/*
 * Builds one row per player, in array order. Each row gets its one-based position and the match
 * mode, then has its transform reset. For example, historyPlayers[0] becomes row 1.
 */
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Gameplay.Modules.Mods;
using static BRINOLIO.ServerApi.HistoryListTO;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {
    
    public class TableComponent : ListComponent {

        public void SetInfo(ModType modType, HistoryItem.Player[] historyPlayers) {

            this.SetItems<TableItemComponent>(historyPlayers.Length, (item, index) => {

                item.SetInfo(index + 1, modType, historyPlayers[index]);

                item.ResetTransform(TransformEntity.All);
            });
        }
    }
}
