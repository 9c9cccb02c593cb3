/*
 * Selects a SkinInfo for a hero and skin index, and forwards every query and lifecycle call to it.
 * Each getter repeats the selection through GetItem, which scans the entries on every call.
 * ResetToDefault and OnUnload act on the default and on every entry. OnLoad and OnLoadLate touch
 * only the selected skin, so queries read loaded data only when they pass the same hero and skin
 * index.
 */
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.AI;
using UnityEngine;
using ME;
using UnityEngine.UI.Windows.Utilities;

namespace BRINOLIO.Database {
    public class SkinsInfo : DatabaseItem<SkinsInfo> {

        [System.Serializable]
        public class Item {

            public int skinIndex;
            public HeroInfo heroInfo;
            public SkinInfo skinInfo;

        }

        public SkinInfo defaultSkinInfo;
        public Item[] items;

        /// <summary>
        /// Each skin rebuilds its building and weapon caches here, and its lookups depend on them.
        /// </summary>
        public override void ResetToDefault() {

            base.ResetToDefault();
            this.defaultSkinInfo.ResetToDefault();
            for (int i = 0; i < this.items.Length; ++i) {

                this.items[i].skinInfo.ResetToDefault();

            }

        }

        public int GetMaxWeaponLevel(HeroInfo heroInfo, int skinIndex) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetMaxWeaponLevel();

        }

        public ResourceAuto GetWinBackground(HeroInfo heroInfo, int skinIndex) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetWinBackground();

        }

        public Sprite GetSoul(HeroInfo heroInfo, int skinIndex, int index) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetSoul(index);

        }

        public UnitInfo GetUnitInfo(HeroInfo heroInfo, int skinIndex) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetUnitInfo();

        }

        /// <summary>
        /// level is zero-based and is shifted and capped by SkinInfo.GetWeaponInfo.
        /// </summary>
        public WeaponInfo GetWeaponInfo(HeroInfo heroInfo, int skinIndex, int level) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetWeaponInfo(level);

        }

        public SkillEffectInfo GetSkillEffectInfo(HeroInfo heroInfo, int skinIndex) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetSkillEffectInfo();

        }

        public int GetMaxBuildingLevel(HeroInfo heroInfo, int skinIndex, PointInfo.Type type) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetMaxBuildingLevel(type);

        }

        public BuildingInfo[] GetBuildings(HeroInfo heroInfo, int skinIndex) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetBuildings();

        }

        /// <summary>
        /// level is a one-based list position, clamped by SkinInfo.GetBuildingInfo.
        /// </summary>
        public BuildingInfo GetBuildingInfo(HeroInfo heroInfo, int skinIndex, PointInfo.Type type, int level) {

            return this.GetItem(heroInfo, skinIndex).skinInfo.GetBuildingInfo(type, level);

        }

        /// <summary>
        /// The first matching entry in array order wins; a negative skinIndex or a null heroInfo
        /// matches anything, so entry {-1, A} matches hero A with any skin. With no match, a fresh
        /// Item around defaultSkinInfo is returned, so the result is never null.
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

        /// <summary>
        /// skinIndex picks the entry, and skinBuildingIndex is passed on to the building loads.
        /// </summary>
        public void OnLoad(RaceInfo raceInfo, Player[] players, HeroInfo heroInfo, int skinIndex,int skinBuildingIndex, System.Action callback) {
            
            var item = this.GetItem(heroInfo, skinIndex);
            item.skinInfo.OnLoad(raceInfo, players, heroInfo, skinIndex, skinBuildingIndex, callback);

        }

        public void OnLoadLate(MapBaseInfo mapInfo, HeroInfo heroInfo, int skinIndex, int skinBuildingIndex) {

            var item = this.GetItem(heroInfo, skinIndex);
            item.skinInfo.OnLoadLate(mapInfo, heroInfo, skinIndex, skinBuildingIndex);

        }

        public void OnUnload() {

            this.defaultSkinInfo.OnUnload();

            for (int i = 0; i < this.items.Length; ++i) {

                this.items[i].skinInfo.OnUnload();

            }

        }

    }

}
