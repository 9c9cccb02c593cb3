/*
 * Holds the game's central data asset: the header list through which items are loaded, parallel
 * tables pairing mod types, player counts and modes with localization keys and icons, avatars,
 * info popups, and prefab, texture and audio sources for gameplay, cursors and the editor. The
 * GetFiltered family walks headers in order, skips those of the other kind (plain or mono), loads
 * each as the requested type and keeps it only if FilterItemPredicate_INTERNAL accepts it. The
 * lookup methods scan one array for a match and return the element at the same index of its
 * partner array.
 */
using System;
using System.Xml.Serialization;
using BRINOLIO.Gameplay.Modules.Mods;
using ME;
using BRINOLIO.Database.Managers;
using BRINOLIO.MapEditor;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Gameplay.Scene.Shadows;

namespace BRINOLIO.Database {
    public class DatabaseMap : ScriptableObject {

        /// <summary>
        /// Every query loads items through these headers, so their order is the order results come
        /// back in.
        /// </summary>
        public DatabaseHeader[] headers;

        [Header("Mod Types")]
        public ModType[] modTypes;
        public LocalizationKey[] keyModTypes;
        public LocalizationKey[] keyModTypesDescription; // Additional to the keyModTypes
        public Sprite[] modTypeIcons;
        /// <summary>
        /// A separate pair matched by index, read only by GetModTypeLocalizationWithRandom.
        /// </summary>
        public ModType[] modTypesWithRandom;
        public LocalizationKey[] keyModTypesWithRandom;

        [Header("Players")]
        public AwardInfo.PlayersCount[] keyPlayers;
        public LocalizationKey[] keyPlayersCount;

        [Header("Modes")]
        public Map.Mode[] modes;
        public LocalizationKey[] keyModes;

        [Header("UI")]
        public LocalizationKey[] keyUISizes;
        public WindowLayoutPreferences[] uiSizes;
        public LocalizationKey[] keyUISizesMobile;
        public WindowLayoutPreferences[] uiSizesMobile;

        [Header("Avatars")]
        public Texture2D[] avatars;

        [Header("Info Popups")]
        public InfoPopupSourceInfo popupInfoWarSpirits;
        public InfoPopupSourceInfo popupInfoWarSpiritsRestore;
        public InfoPopupSourceInfo popupInfoMission17001Click;
        public InfoPopupSourceInfo popupInfoMission17007Complete;
        public InfoPopupSourceInfo popupInfoNoWarSpirits;
        public InfoPopupSourceInfo popupInfoUpgrade;
        public InfoPopupSourceInfo popupInfoCampaignLockByRating;

        [Header("Gameplay Sources")]
        public BattleParametersInfo battleParametersDefault;
        public Point pointSource;
        public DestructibleObject destructibleObjectSource;
        public Special specialSource;
        public Material grayscale;
        public ParticleSystem towerRange1Source;
        public ParticleSystem towerRange2Source;
        public ParticleSystem towerRange3Source;
        public ParticleSystem towerRange4Source;
        public PointUIShadow shadowPointSource;
        public ParticleSystem deathSource;
        public ParticleSystem soulsSource;
        public ParticleSystem flyingSoulsSource;
        public ParticleSystem electroShockSoulsSource;
        public ParticleSystem fireTrailSource;
        public UnitSoulView flyingSoulSource;
        public ParticleSystem despawnHouseMainSource;
        public ParticleSystem despawnHouseSmallSource;
        public ParticleSystem despawnSmithySource;
        public ParticleSystem despawnTowerSource;
        public ParticleSystem despawnSpecialSource;

        public Texture2D cursorNormal;
        public Texture2D cursorNormal25;
        public Texture2D cursorNormal50;
        public Texture2D cursorNormal75;
        public Texture2D cursorNormal100;
        public Texture2D cursorHovered;
        public Texture2D cursorHovered25;
        public Texture2D cursorHovered50;
        public Texture2D cursorHovered75;
        public Texture2D cursorHovered100;
        public Texture2D cursorHoveredWrong;
        public Texture2D cursorHoveredWrong25;
        public Texture2D cursorHoveredWrong50;
        public Texture2D cursorHoveredWrong75;
        public Texture2D cursorHoveredWrong100;
        public Texture2D cursorAction;
        public Texture2D cursorAction25;
        public Texture2D cursorAction50;
        public Texture2D cursorAction75;
        public Texture2D cursorAction100;
        public Texture2D cursorSkill;
        public Texture2D cursorDraggable;
        public Texture2D cursorDraggable25;
        public Texture2D cursorDraggable50;
        public Texture2D cursorDraggable75;
        public Texture2D cursorDraggable100;

        [Header("Audio")]
        public AudioManager.Audio audio;

        [Header("Editor")]
        public SplineVisualizer editorRouteSource;
        public ZoneVisualizer editorZoneSource;

        /// <summary>
        /// Checks run left to right with short-circuiting: the item is a T (false for null), the
        /// predicate is absent or true, the test-variant bit matches the local profile, and the
        /// version lies within whichever bounds are enabled, both inclusive. Example: a profile
        /// testVariant of 2 tests bit 1 &lt;&lt; 1 = 2 of the item mask, so an item whose mask
        /// includes that bit passes.
        /// </summary>
        bool FilterItemPredicate_INTERNAL<T>(DatabaseItemBase item, Func<T, bool> predicate) where T : DatabaseItemBase {
            
            var version = ProductInfo.VERSION;
            // The local profile is read only for items that got this far with testVariantCheck
            // set.
            if (item is T &&
                (predicate == null || predicate(item as T)) &&
                (item.testVariantCheck == false || ((int)item.testVariant & (1 << ((int)SocialUtils.GetActive().GetLocalProfile().testVariant - 1))) != 0) &&
                (!item.versionFrom.enabled || version >= item.versionFrom.version) &&
                (!item.versionTo.enabled || version <= item.versionTo.version)) {
                
                return true;

            }
            
            return false;
            
        }

        /// <summary>
        /// Same checks as the overload above, for items derived from DatabaseMonoItemBase.
        /// </summary>
        bool FilterItemPredicate_INTERNAL<T>(DatabaseMonoItemBase item, Func<T, bool> predicate) where T : DatabaseMonoItemBase {
            
            var version = ProductInfo.VERSION;
            if (item is T &&
                (predicate == null || predicate(item as T)) &&
                (item.testVariantCheck == false || ((int)item.testVariant & (1 << ((int)SocialUtils.GetActive().GetLocalProfile().testVariant - 1))) != 0) &&
                (!item.versionFrom.enabled || version >= item.versionFrom.version) &&
                (!item.versionTo.enabled || version <= item.versionTo.version)) {
                
                return true;

            }
            
            return false;
            
        }

        /// <summary>
        /// Returns every non-mono item that loads as T and passes the filter, in header order, or
        /// an empty array. A null predicate keeps every item that passes the type, variant and
        /// version checks.
        /// </summary>
        public T[] GetFiltered<T>(Func<T, bool> predicate = null) where T : DatabaseItemBase {

            var list = ListPool<T>.Get();
            for (int i = 0; i < this.headers.Length; ++i) {

                if (this.headers[i].isMono == true) continue;

                {
                    
                    var item = this.headers[i].Load<T>();
                    if (this.FilterItemPredicate_INTERNAL(item, predicate) == true) {

                        list.Add(item);

                    }

                }

            }
            // The results are copied out before the list goes back to the pool, so the returned
            // array does not share the pooled list.
            var retArr = list.ToArray();
            ListPool<T>.Release(list);
            
            return retArr;

        }

        /// <summary>
        /// Stops at the first accepted header, so later headers are never loaded; returns null when
        /// none match.
        /// </summary>
        public T GetFilteredFirst<T>(Func<T, bool> predicate = null) where T : DatabaseItemBase {

            for (int i = 0; i < this.headers.Length; ++i) {

                if (this.headers[i].isMono == true) continue;

                {
                    
                    var item = this.headers[i].Load<T>();
                    if (this.FilterItemPredicate_INTERNAL(item, predicate) == true) {

                        return item;

                    }

                }

            }

            return default(T);

        }

        /// <summary>
        /// Mono counterpart of GetFiltered: only headers with isMono set are loaded.
        /// </summary>
        public T[] GetFilteredMono<T>(Func<T, bool> predicate = null) where T : DatabaseMonoItemBase {

            var list = ListPool<T>.Get();
            for (int i = 0; i < this.headers.Length; ++i) {

                if (this.headers[i].isMono == false) continue;

                {
                    
                    var item = this.headers[i].Load<T>();
                    if (this.FilterItemPredicate_INTERNAL<T>(item, predicate) == true) {

                        list.Add(item);

                    }

                }

            }
            var retArr = list.ToArray();
            ListPool<T>.Release(list);
            
            return retArr;

        }

        /// <summary>
        /// Mono counterpart of GetFilteredFirst, returning null when no mono header yields a match.
        /// </summary>
        public T GetFilteredMonoFirst<T>(Func<T, bool> predicate = null) where T : DatabaseMonoItemBase {

            for (int i = 0; i < this.headers.Length; ++i) {

                if (this.headers[i].isMono == false) continue;

                {
                    
                    var item = this.headers[i].Load<T>();
                    if (this.FilterItemPredicate_INTERNAL<T>(item, predicate) == true) {

                        return item;

                    }

                }

            }

            return default(T);

        }

        public void ResetToDefault() {

            

        }

        /// <summary>
        /// Random.Range with ints excludes its upper bound, so the result runs from 1 to
        /// avatars.Length; with 4 avatars it is 1, 2, 3 or 4.
        /// </summary>
        public int GetRandomAvatarIndex() {

            return UnityEngine.Random.Range(0, this.avatars.Length) + 1;

        }

        /// <summary>
        /// Index 0 or below maps to the first avatar; index must not exceed avatars.Length, since
        /// avatars[index - 1] is read unchecked.
        /// </summary>
        public Texture2D GetAvatarByIndex(int index) {

            if (index <= 0) index = 1;
            return this.avatars[index - 1];

        }

        /// <summary>
        /// Returns the icon at the first matching index, or null when the type is not listed.
        /// </summary>
        public Sprite GetModTypeIcon(ModType type) {
            for (var i = 0; i < this.modTypes.Length; ++i) {
                if (this.modTypes[i] == type) {
                    return this.modTypeIcons[i];
                }
            }
            return null;
        }

        public LocalizationKey GetModTypeLocalization(ModType type) {
            for (var i = 0; i < this.modTypes.Length; ++i) {
                if (this.modTypes[i] == type) {
                    return this.keyModTypes[i];
                }
            }
            return default(LocalizationKey);
        }

        /// <summary>
        /// Searches modTypesWithRandom rather than modTypes, so a type can have a label here
        /// without appearing in the main table.
        /// </summary>
        public LocalizationKey GetModTypeLocalizationWithRandom(ModType type) {
            for (var i = 0; i < this.modTypesWithRandom.Length; ++i) {
                if (this.modTypesWithRandom[i] == type) {
                    return this.keyModTypesWithRandom[i];
                }
            }
            return default(LocalizationKey);
        }

        /// <summary>
        /// Uses the same index as GetModTypeLocalization, so the description lines up with that
        /// title key.
        /// </summary>
        public LocalizationKey GetModTypeDescriptionLocalization(ModType type) {
            for (var i = 0; i < this.modTypes.Length; ++i) {
                if (this.modTypes[i] == type) {
                    return this.keyModTypesDescription[i];
                }
            }
            return default(LocalizationKey);
        }

        /// <summary>
        /// A count missing from keyPlayers yields a default key.
        /// </summary>
        public LocalizationKey GetPlayersLocalization(AwardInfo.PlayersCount playersCount) {
            for (var i = 0; i < this.keyPlayers.Length; ++i) {
                if (this.keyPlayers[i] == playersCount) {
                    return this.keyPlayersCount[i];
                }
            }
            return default(LocalizationKey);
        }

        public LocalizationKey GetModeLocalization(Map.Mode mode) {
            for (var i = 0; i < this.modes.Length; ++i) {
                if (this.modes[i] == mode) {
                    return this.keyModes[i];
                }
            }
            return default(LocalizationKey);
        }

    }

}
// Holoville/Game/Plugins/MonoDatabaseMap.cs
