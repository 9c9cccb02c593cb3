/*
 * Fills a carousel with one map preview per map fetched from MapsManager, and passes preview
 * selection and mod-type changes on to the callbacks given to SetItems. The stored filter is
 * handed to the fetch, so SetFilter has to be called before SetItems to take effect. SetMap and
 * OnSelect look a map up in the cached array. SetMap returns early until a non-empty fetch has
 * filled that array.
 */
using BRINOLIO.Database;
using BRINOLIO.UI.Components.Common;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.MapChooserPopup.Components {
    using System;
    using BRINOLIO.Managers;
    using BRINOLIO.User;

    public class MapsListComponent : CarouselComponent {

        System.Func<MapBaseInfo, bool> filter;

        MapBaseInfo[] maps;

        System.Action<BRINOLIO.Gameplay.Modules.Mods.ModType> onModTypeChanged;
        System.Action<MapBaseInfo> onSelect;

        public void SetMap(MapBaseInfo mapInfo, BRINOLIO.Gameplay.Modules.Mods.ModType modType) {

            if (maps == null) return;

            // IndexOf matches with Equals, so a map that is not in the array gives -1 and the
            // carousel stays where it is.
            var index = Array.IndexOf(maps, mapInfo);
            if (index >= 0) {
                
                this.MoveTo(index);

                var item = this.GetItem<BRINOLIO.UI.Components.Common.MapPreviewComponent>(index);
                item.SelectModType(modType);

            }
            
        }

        public void SetFilter(Func<MapBaseInfo, bool> filter) {

            this.filter = filter;

        }

        public void SetItems(Action onComplete, Action<MapBaseInfo> onSelect, System.Action<BRINOLIO.Gameplay.Modules.Mods.ModType> onModTypeChanged) {

            this.onSelect = onSelect;
            this.onModTypeChanged = onModTypeChanged;

            // The items are built inside the fetch callback, so the carousel may still be empty
            // when SetItems returns.
            MapsManager.instance.GetMaps(maps => {

                // An empty result leaves the old maps and items in place, and neither onComplete
                // nor onSelect is invoked.
                if (maps.Length > 0) {
                    
                    this.maps = maps;
                    
                    this.SetItems<BRINOLIO.UI.Components.Common.MapPreviewComponent>(this.maps.Length, (item, index) => {

                        item.SetTransformAs();
                        item.SetInfo(this.interactable, this.maps[index], this.OnSelect, this.OnModTypeChanged);
                        item.Show(AppearanceParameters.Default().ReplaceResetAnimation().ReplaceForced());
                        
                    });
                    this.ArrangeItems();
                    
                    onComplete.Invoke();
                    
                    // This calls the onSelect parameter directly rather than OnSelect, so the
                    // first map is reported as chosen without resetting its preview's mod type.
                    onSelect.Invoke(this.maps[0]);

                }
                
            }, this.filter);

        }

        public void OnModTypeChanged(BRINOLIO.Gameplay.Modules.Mods.ModType modType) {

            this.onModTypeChanged?.Invoke(modType);
            
        }

        /// <summary>
        /// Resets the matching preview to Conquest before forwarding the map, so picking a map
        /// always starts from that mod type.
        /// </summary>
        public void OnSelect(MapBaseInfo mapInfo) {

            var index = Array.IndexOf(maps, mapInfo);
            if (index >= 0) {
                
                var item = this.GetItem<BRINOLIO.UI.Components.Common.MapPreviewComponent>(index);
                item.SelectModType(BRINOLIO.Gameplay.Modules.Mods.ModType.Conquest);
                
            }
            
            this.onSelect?.Invoke(mapInfo);

        }

    }

}
