/*
 * A tutorial list cell built on the race-aware highlighted button, exposing three image slots for
 * a map's not-completed, current and completed states, with SetInfo taking the map, its list
 * position and the list's shared selection callback.
 */
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using BRINOLIO.Database;
using UnityEngine.UI.Windows;
using System;
using BRINOLIO.Managers;


namespace BRINOLIO.Menu.TutorialTab.Components {

    public class CellComponent : BRINOLIO.UI.Components.RaceChangedHighlightedButtonComponent {
        public CellComponent() {
        }
        [UnityEngine.HeaderAttribute("Tutorial Cell Component")]
        public UnityEngine.UI.Windows.Components.ImageComponent notCompleted;
        public UnityEngine.UI.Windows.Components.ImageComponent current;
        public UnityEngine.UI.Windows.Components.ImageComponent completed;
        public void SetInfo(BRINOLIO.Database.MapBaseInfo map, int index, System.Action<BRINOLIO.Database.MapBaseInfo, int> onSelect) {
        }
    }
    
}
