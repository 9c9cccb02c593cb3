/*
 * Picks the building skin for a hero and skin index from a list of entries, falling back to a
 * default, and forwards view lookup and the load and late-load calls to that choice.
 * ResetToDefault and OnUnload cover the default and every entry, not only the chosen one.
 */
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.AI;
using UnityEngine;
using ME;
using UnityEngine.UI.Windows.Utilities;
using UnityEngine.Extensions;
using BRINOLIO.Gameplay.Scene;

namespace BRINOLIO.Database {
    public class SkinsBuildingInfo : DatabaseItem<SkinsBuildingInfo> {

        [System.Serializable]
        public class Item {

            public int skinIndex;
            public HeroInfo heroInfo;
            public SkinBuildingInfo skinInfo;

        }

        public SkinBuildingInfo defaultSkinInfo;
        public Item[] items;

        public PointView GetView(HeroInfo heroInfo, int skinIndex) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetView();
                    
        }

        public override void ResetToDefault() {

            base.ResetToDefault();
            this.defaultSkinInfo.ResetToDefault();
            for (int i = 0; i < this.items.Length; ++i) {

                this.items[i].skinInfo.ResetToDefault();

            }

        }

        /// <summary>
        /// Entries are checked in order and the first match wins; a negative skinIndex or a null
        /// heroInfo matches anything. For example, with entries {2, A} and {-1, null}, hero A with
        /// skin 1 gets the second entry. With no match, a new Item wrapping defaultSkinInfo is
        /// returned.
        /// </summary>
        public Item GetItem(HeroInfo heroInfo, int skinIndex) {

            Item itm;
            for (int i = 0; i < this.items.Length; ++i) {

                itm = this.items[i];
                if (itm.skinIndex >= 0 && itm.skinIndex != skinIndex) continue;
                if (itm.heroInfo != null && itm.heroInfo != heroInfo) continue;

                return itm;

            }

            return new Item() {
                skinInfo = this.defaultSkinInfo,
            };

        }

        public void OnLoad(RaceInfo raceInfo, Player[] players, HeroInfo heroInfo, int skinIndex, System.Action callback) {
            
            var item = this.GetItem(heroInfo, skinIndex);
            item.skinInfo.OnLoad(raceInfo, players, heroInfo, skinIndex, callback);

        }

        public void OnLoadLate(MapBaseInfo mapInfo, HeroInfo heroInfo, int skinIndex) {

            var item = this.GetItem(heroInfo, skinIndex);
            item.skinInfo.OnLoadLate(mapInfo, heroInfo, skinIndex);

        }

        public void OnUnload() {

            this.defaultSkinInfo.OnUnload();

            for (int i = 0; i < this.items.Length; ++i) {

                this.items[i].skinInfo.OnUnload();

            }

        }

    }

}
