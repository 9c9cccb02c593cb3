/*
 * Fills a list view with one CellComponent per map, handing each cell its map, index and the
 * shared selection callback, then shows the list.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Components.Types;
using UnityEngine.UI.Windows.Extensions;
using BRINOLIO.Database;
using UnityEngine.UI.Windows;
using BRINOLIO.Managers;


namespace BRINOLIO.Menu.TutorialTab.Components {
    public class ListComponent : UnityEngine.UI.Windows.Components.ListViewComponent {
        public ListComponent() {
        }
        public void SetData(BRINOLIO.Database.MapBaseInfo[] maps, System.Action<BRINOLIO.Database.MapBaseInfo, int> onSelect) {
            // An empty array yields zero cells but the list is still shown; a null array throws at
            // maps.Length.
            this.SetItems<CellComponent>(maps.Length, (item, index) => { item.SetInfo(maps[index], index, onSelect); });
            this.Show();
        }
    }
    
}
