/*
 * Per-race configuration asset. It holds a UI color, 24 audio states and one ColorItem per player
 * color. Each ColorItem loads a SkinsInfo copy from a resource and forwards skin, unit, weapon,
 * building and skill lookups to it. OnLoad loads every audio state and then the ColorItem for the
 * requested color as one sequence, with the caller's callback handed to the sequence helper.
 * OnLoadLate then finishes that ColorItem and releases its resource reference. RaceInfo lookups
 * pick the ColorItem by the numeric value of PlayerColor and return null, 0 or black when that
 * entry is null, and OnUnload releases all audio states and every ColorItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.Managers;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Database {

	public class RaceInfo : DatabaseServerItemInfo<RaceInfo>, IRaceInfo, IManualEvent {

		#region INSPECTOR
		/// <summary>
		/// Values are single distinct bits (1, 2, 4, 8), unlike PlayerColor's sequential values.
		/// </summary>
		public enum Race : byte {
			None    = 0x0,
			Race1	= 0x1,
			Race2	= 0x2,
			Race3 	= 0x4,
			Race4	= 0x8
		}

		/// <summary>
		/// The numeric value is the index into colors used by GetItem, so Neutral reads colors[0]
		/// and Orange reads colors[4].
		/// </summary>
		public enum PlayerColor : byte {
			Neutral = 0,
			Red		= 1,
			Blue	= 2,
			Green   = 3,
			Orange  = 4,
		}

		public enum Side : byte {
			Left = 0,
			Right = 1
		}
		#endregion

		[Header("Race Info")]
		public Race raceType;

		/// <summary>
		/// Returned unchanged by GetUIColor and does not depend on the player color.
		/// </summary>
		public Color uiColor;

		#region PLAYERS
		/// <summary>
		/// Settings for one player color: display colors read directly by RaceInfo, plus the
		/// resource of a SkinsInfo that every gameplay lookup is forwarded to once it is loaded.
		/// </summary>
		[Serializable]
		public class ColorItem : IResourceReference {

			#region INSPECTOR
			[Header("Key")]
			public PlayerColor playerColor;
			#endregion

			[Header("Colors")]
			public Color textColor;
			public Color backColor;
			public Color deathColor;
			public Color selectionColor;

			[Header("Data")]
			[ResourceParameters(ResourceAuto.ControlType.None)]
			public ResourceAuto skinsInfoResource;

			/// <summary>
			/// Runtime instance made by OnLoad and destroyed by OnUnload; every getter below
			/// dereferences it directly, so they need a completed OnLoad and throw after OnUnload
			/// or after a failed load.
			/// </summary>
			[NonSerialized]
			private SkinsInfo skinsInfoTemp;

			public void ResetToDefault() {
				
			}
			
			public int GetMaxWeaponLevel(HeroInfo heroInfo, int skinIndex) {
                return this.skinsInfoTemp.GetMaxWeaponLevel(heroInfo, skinIndex);
			}

			public ResourceAuto GetWinBackground(HeroInfo heroInfo, int skinIndex) {
				return this.skinsInfoTemp.GetWinBackground(heroInfo, skinIndex);
			}
			
			public Sprite GetSoul(HeroInfo heroInfo, int skinIndex, int index) {
				return this.skinsInfoTemp.GetSoul(heroInfo, skinIndex, index);
			}

			public UnitInfo GetUnitInfo(HeroInfo heroInfo, int skinIndex) {
				return this.skinsInfoTemp.GetUnitInfo(heroInfo, skinIndex);
			}

			public WeaponInfo GetWeaponInfo(HeroInfo heroInfo, int skinIndex, int level) {
				return this.skinsInfoTemp.GetWeaponInfo(heroInfo, skinIndex, level);
			}

			public SkillEffectInfo GetSkillEffectInfo(HeroInfo heroInfo, int skinIndex) {
                return this.skinsInfoTemp.GetSkillEffectInfo(heroInfo, skinIndex);
			}

			public int GetMaxBuildingLevel(HeroInfo heroInfo, int skinIndex, PointInfo.Type type) {
				return this.skinsInfoTemp.GetMaxBuildingLevel(heroInfo, skinIndex, type);
			}

			public BuildingInfo[] GetBuildings(HeroInfo heroInfo, int skinIndex) {
				return this.skinsInfoTemp.GetBuildings(heroInfo, skinIndex);
			}

			public BuildingInfo GetBuildingInfo(HeroInfo heroInfo, int skinIndex, PointInfo.Type type, int level) {
				return this.skinsInfoTemp.GetBuildingInfo(heroInfo, skinIndex, type, level);
			}

			/// <summary>
			/// When an instance already exists, the callback runs at once and nothing is reloaded;
			/// otherwise completion is handed on to SkinsInfo.OnLoad, so the callback fires only
			/// when that call invokes it.
			/// </summary>
			public void OnLoad(RaceInfo raceInfo, Player[] players, HeroInfo heroInfo, int skinIndex, int skinBuildingIndex, Action callback) {
				if (this.skinsInfoTemp != null) {
					if (callback != null) callback();
					return;
				}

                WindowSystemResources.LoadRefCounter<SkinsInfo>(this, this.skinsInfoResource, (asset) => {

					// Checked again inside the load callback: if skinsInfoTemp was set while the
					// load was pending, that instance is kept and only SkinsInfo.OnLoad runs again
					// on it.
					if (this.skinsInfoTemp == null) {
						this.skinsInfoTemp = Instantiator.Instantiate<SkinsInfo>(asset, true);
                        this.skinsInfoTemp.ResetToDefault();
					}

                    this.skinsInfoTemp.OnLoad(raceInfo, players, heroInfo, skinIndex, skinBuildingIndex, callback);
				}, () => {
					// On failure an error is logged and callback is still invoked, so a
					// sequence waiting on it continues.
					Debug.LogError(string.Format("SkinsInfo for `{0}` not found in `Resources` directory. Asset path: {1}, loadable: {2}", this.playerColor, this.skinsInfoResource.resourcesPath, this.skinsInfoResource.IsLoadable()));
					if (callback != null) callback();
				}, this.skinsInfoResource.async);
			}

			/// <summary>
			/// Needs skinsInfoTemp from a successful OnLoad. After forwarding, the reference taken
			/// by LoadRefCounter is released, while skinsInfoTemp stays in place so the getters
			/// keep working until OnUnload.
			/// </summary>
			public void OnLoadLate(MapBaseInfo mapInfo, HeroInfo heroInfo, int skinIndex, int skinBuildingIndex) {

                this.skinsInfoTemp.OnLoadLate(mapInfo, heroInfo, skinIndex, skinBuildingIndex);
                
                WindowSystemResources.Unload(this, this.skinsInfoResource, false);
			}

			/// <summary>
			/// SkinsInfo.OnUnload runs before the instance is destroyed; clearing the field makes
			/// the next OnLoad load the resource again, and a call with nothing loaded does
			/// nothing.
			/// </summary>
			public void OnUnload() {
				if (this.skinsInfoTemp != null) {
                    this.skinsInfoTemp.OnUnload();
					Instantiator.Destroy<SkinsInfo>(this.skinsInfoTemp);
					this.skinsInfoTemp = null;
				}
			}

		}
		#endregion

		#region AUDIO
		/// <summary>
		/// Each audio state is loaded as a step in OnLoad's sequence and released in OnUnload; a
		/// new field needs an entry in both lists or it is never loaded or never released.
		/// </summary>
		public AudioManager.State audioUnitsGo;
		public AudioManager.State audioUnitDeath;
		public AudioManager.State audioCatchHouse;
		public AudioManager.State audioCatchSmithy;
		public AudioManager.State audioCatchCave;
		public AudioManager.State audioCatchTower;
		public AudioManager.State audioLostHouse;
		public AudioManager.State audioLostSmithy;
		public AudioManager.State audioLostCave;
		public AudioManager.State audioLostTower;
		public AudioManager.State audioShowArrow;
		public AudioManager.State audioAddMoraleStar;
		public AudioManager.State audioLostMoraleStar;
		public AudioManager.State audioAddMoraleStarLast;
		public AudioManager.State audioPercentChoose25;
		public AudioManager.State audioPercentChoose50;
		public AudioManager.State audioPercentChoose75;
		public AudioManager.State audioPercentChoose100;
		public AudioManager.State audioSkillReady;
        public AudioManager.State audioLostPointDomination;
        public AudioManager.State audioPointUpgradeBegin;
        public AudioManager.State audioPointUpgradeEnd;
        public AudioManager.State audioPointFireStart;
        public AudioManager.State audioPointAttackStart;
		#endregion

		#region MEMBERS
		/// <summary>
		/// Indexed by the byte value of PlayerColor, so entries must follow the enum order:
		/// colors[2] is Blue and colors[4] is Orange.
		/// </summary>
		public ColorItem[] colors;

		/// <summary>
		/// Resets the base item first, then each color item in array order.
		/// </summary>
		public override void ResetToDefault() {

			base.ResetToDefault();
			
			for (int i = 0; i < this.colors.Length; ++i) {

				var rg = this.colors[i];
				rg.ResetToDefault();

			}
		}

		public Color GetUIColor() {

			return this.uiColor;

		}

		/// <summary>
		/// Like the other per-color lookups, this returns null when colors holds null at that
		/// color's index; otherwise it forwards to the ColorItem, which needs its SkinsInfo loaded.
		/// </summary>
		public ResourceAuto GetWinBackground(HeroInfo heroInfo, int skinIndex, PlayerColor color) {

			var rg = this.GetItem(color);
			if (rg == null) return null;

			return rg.GetWinBackground(heroInfo, skinIndex);

		}

		/// <summary>
		/// The color getters read ColorItem fields directly, so they work without OnLoad; a null
		/// entry yields Color.black.
		/// </summary>
		public Color GetDeathColor(PlayerColor color) {
            
            var rg = this.GetItem(color);
            if (rg == null) return Color.black;

            return rg.deathColor;

        }

        public Color GetTextColor(PlayerColor color) {
            
            var rg = this.GetItem(color);
            if (rg == null) return Color.black;

            return rg.textColor;

        }

        public Color GetSelectionColor(PlayerColor color) {
            
            var rg = this.GetItem(color);
            if (rg == null) return Color.black;

            return rg.selectionColor;

        }

        public Color GetBackgroundColor(PlayerColor color) {
            
            var rg = this.GetItem(color);
            if (rg == null) return Color.black;

            return rg.backColor;

        }
        
        public UnitInfo GetUnitInfo(HeroInfo heroInfo, int skinIndex, PlayerColor color) {

			var rg = this.GetItem(color);
			if (rg == null) return null;

			return rg.GetUnitInfo(heroInfo, skinIndex);

		}

		public WeaponInfo GetWeaponInfo(HeroInfo heroInfo, int skinIndex, PlayerColor color, int level) {

			var rg = this.GetItem(color);
			if (rg == null) return null;

			return rg.GetWeaponInfo(heroInfo, skinIndex, level);

		}

		public SkillEffectInfo GetSkillEffectInfo(HeroInfo heroInfo, int skinIndex, PlayerColor color) {

			var rg = this.GetItem(color);
			if (rg == null) return null;

			return rg.GetSkillEffectInfo(heroInfo, skinIndex);

		}

		/// <summary>
		/// Level lookups report 0 when the color has no entry, the same value as a zero maximum.
		/// </summary>
		public int GetMaxBuildingLevel(HeroInfo heroInfo, int skinIndex, PlayerColor color, PointInfo.Type type) {

			var rg = this.GetItem(color);
			if (rg == null) return 0;

			return rg.GetMaxBuildingLevel(heroInfo, skinIndex, type);

		}

		public int GetMaxWeaponLevel(HeroInfo heroInfo, int skinIndex, PlayerColor color) {

			var rg = this.GetItem(color);
			if (rg == null) return 0;

			return rg.GetMaxWeaponLevel(heroInfo, skinIndex);

		}

		/// <summary>
		/// Null parameters give null; otherwise the type and level are taken from the parameters
		/// and passed to the overload below.
		/// </summary>
		public BuildingInfo GetBuildingInfo(HeroInfo heroInfo, int skinIndex, PlayerColor color, BuildingParametersInfo buildingParameters) {

			if (buildingParameters == null) return null;

			return this.GetBuildingInfo(heroInfo, skinIndex, color, buildingParameters.type, buildingParameters.level);

		}

		public BuildingInfo GetBuildingInfo(HeroInfo heroInfo, int skinIndex, PlayerColor color, PointInfo.Type type, int level) {

			var rg = this.GetItem(color);
			if (rg == null) return null;

			return rg.GetBuildingInfo(heroInfo, skinIndex, type, level);

		}
		
		/// <summary>
		/// Appends, in GetBuildings order, each building whose parameters are found in contains by
		/// the list's equality check; output is not cleared first and stays unchanged when the
		/// color has no entry.
		/// </summary>
		public void GetBuildingsListContains(HeroInfo heroInfo, int skinIndex, PlayerColor color, List<BuildingInfo> output, List<BuildingParametersInfo> contains) {

			var rg = this.GetItem(color);
			if (rg == null) return;

			foreach (var building in rg.GetBuildings(heroInfo, skinIndex)) {

				if (contains.Contains(building.parameters) == true) {

					output.Add(building);

				}

			}

		}

		/// <summary>
		/// Returns null, not an empty sequence, when the color has no entry. GetBuildings runs
		/// immediately, while the filter runs lazily each time the result is enumerated; a null
		/// predicate accepts everything.
		/// </summary>
		public IEnumerable<BuildingInfo> GetBuildingsList(HeroInfo heroInfo, int skinIndex, PlayerColor color, Func<BuildingInfo, bool> predicate = null) {

			var rg = this.GetItem(color);
			if (rg == null) return null;

            predicate = predicate ?? new Func<BuildingInfo, bool>(a => true);
            return rg.GetBuildings(heroInfo, skinIndex).Where(predicate);
            
        }
        
		/// <summary>
		/// Casts the color to byte and indexes colors directly: a null entry gives null, but a
		/// value at or beyond colors.Length throws IndexOutOfRangeException instead.
		/// </summary>
		private ColorItem GetItem(PlayerColor color) {

			return this.colors[(byte)color];

		}

		/// <summary>
		/// Runs 25 steps in order, the 24 audio states and then the ColorItem for color; each step
		/// receives an action to call when it is done, and the next step waits on that action.
		/// </summary>
		public void OnLoad(Player[] players, HeroInfo heroInfo, int skinIndex, int skinBuildingIndex, PlayerColor color, Action callback) {
			
			ME.Utilities.CallInSequence<Action<Action>>(callback, true, (item, c) => item(c), (action) => {
				this.audioUnitsGo.OnLoad(action);
			}, (action) => {
				this.audioUnitDeath.OnLoad(action);
			}, (action) => {
				this.audioCatchHouse.OnLoad(action);
			}, (action) => {
				this.audioCatchSmithy.OnLoad(action);
			}, (action) => {
				this.audioCatchCave.OnLoad(action);
			}, (action) => {
				this.audioCatchTower.OnLoad(action);
			}, (action) => {
				this.audioLostHouse.OnLoad(action);
			}, (action) => {
				this.audioLostSmithy.OnLoad(action);
			}, (action) => {
				this.audioLostCave.OnLoad(action);
			}, (action) => {
				this.audioLostTower.OnLoad(action);
			}, (action) => {
				this.audioShowArrow.OnLoad(action);
			}, (action) => {
				this.audioAddMoraleStar.OnLoad(action);
			}, (action) => {
				this.audioLostMoraleStar.OnLoad(action);
			}, (action) => {
				this.audioAddMoraleStarLast.OnLoad(action);
			}, (action) => {
				this.audioPercentChoose25.OnLoad(action);
			}, (action) => {
				this.audioPercentChoose50.OnLoad(action);
			}, (action) => {
				this.audioPercentChoose75.OnLoad(action);
			}, (action) => {
				this.audioPercentChoose100.OnLoad(action);
			}, (action) => {
				this.audioSkillReady.OnLoad(action);
            }, (action) => {
                this.audioLostPointDomination.OnLoad(action);
            }, (action) => {
                this.audioPointUpgradeBegin.OnLoad(action);
            }, (action) => {
                this.audioPointUpgradeEnd.OnLoad(action);
            }, (action) => {
                this.audioPointFireStart.OnLoad(action);
            }, (action) => {
                this.audioPointAttackStart.OnLoad(action);
			}, (action) => {
				// When no entry exists, the step's action is called directly so the sequence still
				// moves past this step.
				var rg = this.GetItem(color);
				if (rg != null) {
					rg.OnLoad(this, players, heroInfo, skinIndex, skinBuildingIndex, action);
				} else {
					action();
				}
			});
			
		}

		/// <summary>
		/// Only the requested color is finished, so this must be the same color that was passed to
		/// OnLoad; otherwise its ColorItem has no SkinsInfo to forward to.
		/// </summary>
		public void OnLoadLate(MapBaseInfo mapInfo, HeroInfo heroInfo, int skinIndex, int skinBuildingIndex, PlayerColor color) {
           
            var rg = this.GetItem(color);
            if (rg != null) {
                rg.OnLoadLate(mapInfo, heroInfo, skinIndex, skinBuildingIndex);
            }
            
        }
        
		/// <summary>
		/// Unlike OnLoad, this unloads every color item and not only the loaded one;
		/// ColorItem.OnUnload skips items that have nothing loaded.
		/// </summary>
		public void OnUnload() {

			this.audioUnitsGo.OnUnload();
			this.audioUnitDeath.OnUnload();
			this.audioCatchHouse.OnUnload();
			this.audioCatchSmithy.OnUnload();
			this.audioCatchCave.OnUnload();
			this.audioCatchTower.OnUnload();
			this.audioLostHouse.OnUnload();
			this.audioLostSmithy.OnUnload();
			this.audioLostCave.OnUnload();
			this.audioLostTower.OnUnload();
			this.audioShowArrow.OnUnload();
			this.audioAddMoraleStar.OnUnload();
			this.audioLostMoraleStar.OnUnload();
			this.audioAddMoraleStarLast.OnUnload();
			this.audioPercentChoose25.OnUnload();
			this.audioPercentChoose50.OnUnload();
			this.audioPercentChoose75.OnUnload();
			this.audioPercentChoose100.OnUnload();
			this.audioSkillReady.OnUnload();
            this.audioLostPointDomination.OnUnload();
            this.audioPointUpgradeBegin.OnUnload();
            this.audioPointUpgradeEnd.OnUnload();
            this.audioPointFireStart.OnUnload();
            this.audioPointAttackStart.OnUnload();
            
			for (int i = 0; i < this.colors.Length; ++i) {

				var rg = this.colors[i];
				rg.OnUnload();

			}

		}

		#endregion

	}

}
