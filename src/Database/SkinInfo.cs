/*
 * Holds one skin's buildings, unit, weapons, skill effect and soul sprites, builds lookup caches
 * over them, and loads or unloads them as a group. The building and weapon lookups read those
 * caches, so ResetToDefault must run before they return data. OnLoad chains the loads and calls
 * back after the last stage.
 */
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.AI;
using UnityEngine;
using ME;
using System.Linq;
using UnityEngine.UI.Windows.Utilities;
using System.Collections.Generic;
using UnityEngine.Extensions;

namespace BRINOLIO.Database {

    public class SkinInfo : DatabaseItem<SkinInfo> {

        public ResourceAuto winBackgroundResource;
        public BuildingInfo[] buildings;
        public UnitInfo unit;
        public WeaponInfo[] weapons;
        public SkillEffectInfo skillEffect;
        public Sprite[] soul;

        /// <summary>
        /// Buildings grouped by their type cast to a byte, with each list sorted by
        /// BuildingInfo.Comparer. GetBuildingInfo indexes into these lists by position.
        /// </summary>
        private ME.SimpleDictionary<byte, List<BuildingInfo>> buildingsByTypeCache = new ME.SimpleDictionary<byte, List<BuildingInfo>>(8);
        private readonly Dictionary<int, WeaponInfo> weaponByLevelCache = new Dictionary<int, WeaponInfo>();
        private int maxWeaponLevel = 0;

        public override void ResetToDefault() {

            base.ResetToDefault();

            this.buildingsByTypeCache.Clear();
            // Buildings of the same type share one list, and the first building of a type creates
            // that list.
            foreach (var item in this.buildings) {
                if (this.buildingsByTypeCache.ContainsKey((byte)item.parameters.type) == true) {
                    this.buildingsByTypeCache[(byte)item.parameters.type].Add(item);
                } else {
                    this.buildingsByTypeCache.Add((byte)item.parameters.type, new List<BuildingInfo>() { item });
                }
            }

            foreach (var kv in this.buildingsByTypeCache) {
                kv.Value.Sort(new BuildingInfo.Comparer());
            }

            this.weaponByLevelCache.Clear();
            // For duplicate weapon levels only the first entry is kept. maxWeaponLevel tracks the
            // highest level seen.
            foreach (var item in this.weapons) {
                if (this.weaponByLevelCache.ContainsKey(item.level) == true) continue;
                this.weaponByLevelCache.Add(item.level, item);
                if (this.maxWeaponLevel < item.level) this.maxWeaponLevel = item.level;
            }

        }

        public int GetMaxWeaponLevel() {

            // This is the weapon array length, which equals the highest level only when levels run
            // from 1 to N with no gaps.
            return this.weapons.Length;

        }

        public ResourceAuto GetWinBackground() {

            return this.winBackgroundResource;

        }

        public Sprite GetSoul(int index) {

            return this.soul[index];

        }

        public UnitInfo GetUnitInfo() {

            return this.unit;

        }

        public WeaponInfo GetWeaponInfo(int level) {

            // The input is zero-based: it is shifted up by one and capped at maxWeaponLevel. With
            // levels 1 to 3, input 0 gives level 1 and input 5 gives level 3, and an absent level
            // gives null.
            level += 1;
            level = Mathf.Min(level, this.maxWeaponLevel);
            WeaponInfo info;
            if (this.weaponByLevelCache.TryGetValue(level, out info) == true) {
                return info;
            }
            return null;

        }

        public SkillEffectInfo GetSkillEffectInfo() {

            return this.skillEffect;

        }

        public int GetMaxBuildingLevel(PointInfo.Type type) {

            // Scans for the highest parameters.level of that type. A type with no buildings gives
            // 0.
            if (this.buildingsByTypeCache.TryGetValue((byte)type, out var list) == true) {
                var lvl = 0;
                var maxLvl = 0;
                for (int i = 0; i < list.Count; ++i) {
                    lvl = list[i].parameters.level;
                    if (lvl >= maxLvl) {
                        maxLvl = lvl;
                    }
                }
                return maxLvl;
            }

            return 0;

        }

        public BuildingInfo[] GetBuildings() {

            return this.buildings;

        }

        public BuildingInfo GetBuildingInfo(PointInfo.Type type, int level) {

            if (this.buildingsByTypeCache.TryGetValue((byte)type, out var list) == true) {
                // level is a one-based position in the sorted list, clamped into range. With three
                // entries, 0 selects the first and 7 the third.
                if (level < 1 || level > list.Count) level = Mathf.Clamp(level, 1, list.Count);
                return list[level - 1];
            }

            return null;

        }

        public void OnLoad(RaceInfo raceInfo, Player[] players, HeroInfo heroInfo, int skinIndex, int skinBuildingIndex, System.Action callback) {

            // loadChicken is true when any player's hero has a skill whose botSkill is Chicken,
            // and it is passed to the skill effect and unit loads.
            var loadChicken = players.Any(x => x.heroInfo != null && x.heroInfo.skills.Any(y => y.skill.botSkill == AISkillAssistant.SkillType.Chicken) == true);
            // Weapons are loaded in sequence first. The lambda in the completion position then
            // loads the skill effect, the unit and the buildings in turn, and the caller's
            // callback runs only after the buildings.
            ME.Utilities.CallInSequence(() => {
                
                this.skillEffect.OnLoad(loadChicken, () => {
                    
                    this.unit.OnLoad(loadChicken, () => {
                        
                        ME.Utilities.CallInSequence(callback, (BuildingInfo building, System.Action c) => {
                            
                            building.OnLoad(raceInfo, players, heroInfo, skinBuildingIndex, c);

                        }, this.buildings);

                    });
                    
                });
                
            }, (WeaponInfo weapon, System.Action c) => {
                
                weapon.OnLoad(c);

            }, this.weapons);

        }

        public void OnLoadLate(MapBaseInfo mapInfo, HeroInfo heroInfo, int skinIndex, int skinBuildingIndex) {

            for (int i = 0; i < this.buildings.Length; ++i) {

                this.buildings[i].OnLoadLate(mapInfo, heroInfo, skinBuildingIndex);

            }

        }

        public void OnUnload() {
            
            // Every sub-asset is released, whichever loads had completed.
            this.winBackgroundResource.Unload();
            this.skillEffect.OnUnload();
            this.unit.OnUnload();
            for (int i = 0; i < this.weapons.Length; ++i) {

                this.weapons[i].OnUnload();

            }
            for (int i = 0; i < this.buildings.Length; ++i) {

                this.buildings[i].OnUnload();

            }

        }

    }

}
