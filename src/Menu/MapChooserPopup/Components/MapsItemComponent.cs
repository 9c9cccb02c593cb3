/*
 * Shows one map row with its id, title and player count, and toggles a marker object to show
 * whether the row is selected. SetInfo keeps the map and sets the marker from its flag; SelectItem
 * and DeselectItem can flip the marker later.
 */
using BRINOLIO.Database;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.MapChooserPopup.Components {

    public class MapsItemComponent : ButtonComponent {

        public TextComponent number;
        public TextComponent caption;
        public TextComponent players;
        public UnityEngine.GameObject selected;

        MapBaseInfo mapInfo;

        public void SetInfo(MapBaseInfo mapInfo, bool selected) {

            this.mapInfo = mapInfo;

            this.number.SetValue(this.mapInfo.id);
            this.caption.SetText(this.mapInfo.title);
            // The player count is the Count of the collection that GetPlayers returns for this
            // map.
            this.players.SetValue(this.mapInfo.GetPlayers().Count);
            if (selected) {

                this.SelectItem();

            }else {

                this.DeselectItem();
                
            }
            
        }

        public void SelectItem() {
            
            this.selected.SetActive(true);
            
        }

        public void DeselectItem() {
            
            this.selected.SetActive(false);
            
        }

    }

}
