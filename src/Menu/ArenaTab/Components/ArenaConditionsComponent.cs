/*
 * Fills a list view with one condition row per entry of an arena's condition array.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.Database.Arena;

namespace BRINOLIO.Menu.ArenaTab.Components {
    public class ArenaConditionsComponent : ListViewComponent {
        #region Methods
        public void SetInfo(ArenaManager.Arena arena) {
            UpdateData(arena.infos);
        }

        /// <summary>
        /// Wraps the fill in BeginLoad/EndLoad, sizes the list to the array length and binds each
        /// row to the entry at its index; an empty array gives an empty list.
        /// </summary>
        public void UpdateData(ArenaConditionInfo[] data) {
            BeginLoad();
            SetItems<ArenaConditionComponent>(data.Length, (item, index) => {
                item.SetInfo(data[index]);
            });
            EndLoad();
        }
        #endregion
    }
}
