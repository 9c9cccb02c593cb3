/*
 * Runs the map environment during a battle: wind, bosses such as the toad and the fly bomb, units
 * sent in from outside the map, and automatic spline skills. OnLoadBegin builds these parts,
 * creates the auto skills once the skill data has loaded, and only then reports loading done.
 * AdvanceTick then ticks the parts in a fixed order. OnRestart rebuilds them but keeps the toad
 * visualizer, and RestoreState rebuilds the auto skills from a saved battle state.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Extensions;

using ME;

using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.Skills;
using BRINOLIO.UI.Gameplay.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.VisualEffects;

namespace BRINOLIO.Gameplay.Modules.Environment {
	public class Module : ModuleBase, IVisualEffectOwner {
		public class Values : BRINOLIO.Extensions.ValuesBase {
			public MapAutoSkills.Value mapAutoSkills;
			public List<BossBase.BossValueBase> boses = new List<BossBase.BossValueBase> ();
			public Wind.Values wind = new Wind.Values ();
			
			/// <summary>
			/// Boss values are cloned and auto skill values deep-copied, so the copy shares no
			/// mutable state with the source. A null auto skill value stays null.
			/// </summary>
			public void CopyFrom (Environment.Module.Values values) {
				this.boses.Clear ();
				for (int i = 0; i < values.boses.Count; ++i) {
					var bossValues = values.boses[i];
					this.boses.Add (bossValues != null ? bossValues.Clone () : null);
				}
				if (values.mapAutoSkills == null) {
					this.mapAutoSkills = null;
				} else {
					this.mapAutoSkills = new MapAutoSkills.Value ();
					this.mapAutoSkills.CopyFrom (values.mapAutoSkills);
				}
				this.wind.CopyFrom (values.wind);
			}
		}
		
		public Module (Battle battle, GameplayComponent root) : base (battle, root) {
			
		}
		
		public void RestoreState (BattleState.Environment environment) {
			var savedValues = environment.values;
			// A null saved value, as in editor mode where InitAutoSkill returns early, means the
			// restored module has no auto skills.
			if (savedValues.mapAutoSkills == null) {
				this.mapAutoSkills = null;
			} else {
				this.mapAutoSkills = new MapAutoSkills (this, this.mapEnvironment.autoSkills);
				this.mapAutoSkills.values = savedValues.mapAutoSkills;
				this.mapAutoSkills.RestoreState ();
			}
		}
		
		/// <summary>
		/// Reads through Battle.current on each access, so the saved values live in the battle's
		/// current state rather than in the module.
		/// </summary>
		public Values values { get { return Battle.current.currentState.environment.values; } }
		
		public MapEnvironmentModule mapEnvironment { get; private set; }

		public Toad toad { get; private set; }
		public FlyBomb flyBomb { get; private set; }
		public MapAutoSkills mapAutoSkills { get; private set; }

		private OutmapUnitsHandler outmapUnitsHandler;
		
		readonly List<BossBase> bosses = new List<BossBase> ();

		readonly List<SkillVisualEffect> visualEffectsPrefabs = new List<SkillVisualEffect> ();

		public override ModuleBase.ModuleGroup group { get { return ModuleBase.ModuleGroup.Gameplay; } }

		public Wind wind { get; private set; }
		public bool hasOutmapUnits { get {
				return this.outmapUnitsHandler != null && this.outmapUnitsHandler.hasUncompleteMoves == true;
			}}

		public float maxDuration { get; private set; }

		public long creationTick { get; private set; }

		public override void OnLoadBegin (System.Action callback) {
			this.bosses.Clear ();
			
			this.mapEnvironment = this.battle.map.environment;
			this.wind = new Wind (this, this.mapEnvironment.wind);
			this.InitToad ();
			this.InitFlyBomb ();

			this.outmapUnitsHandler = new OutmapUnitsHandler (this);

			// Each skill pair's data is loaded through OnLoad with a continuation. The final
			// action then runs OnLoadLate on every pair and creates the auto skills, which need
			// loaded skill data. Only after that does it pass callback to the base load.
			ME.Utilities.CallInSequence (() => {
				for (int i = 0; i < this.mapEnvironment.skillPairs.Length; ++i) {
					this.mapEnvironment.skillPairs[i].skillData.OnLoadLate ();
				}
				
				this.InitAutoSkill ();

				base.OnLoadBegin (callback);
			}, this.mapEnvironment.skillPairs, (item, next) => item.skillData.OnLoad (next), false);
		}
		
		private void InitToad () {
			if (this.mapEnvironment.toad.isEnabled == false) {
				return;
			}
			
			this.toad = new Toad (this, this.root, this.mapEnvironment.toad);
			this.bosses.Add (this.toad);
			
			// Adding the boss values to the battle state makes the toad part of state snapshots.
			this.values.boses.Add (this.toad.values);
		}

		private void InitFlyBomb () {
			if (this.mapEnvironment.flyBomb.isEnabled == false) {
				return;
			}

			this.flyBomb = new FlyBomb (this, this.root, this.mapEnvironment.flyBomb);
			this.bosses.Add (this.flyBomb);
			
			this.values.boses.Add (this.flyBomb.values);
		}

		private void InitAutoSkill () {
			// Editor mode never gets auto skills here.
			if (this.battle.HasMode (Battle.Mode.Editor) == true) {
				return;
			}

			// On restart the existing container is kept, so InitSkills removes its old skills.
			if (this.mapAutoSkills == null) {
				this.mapAutoSkills = new MapAutoSkills (this, this.mapEnvironment.autoSkills);
			}
			this.mapAutoSkills.InitSkills ();
			// Points the battle state at the container's values so snapshots include the auto
			// skills.
			this.values.mapAutoSkills = this.mapAutoSkills.values;
		}

		public override void AdvanceTick (float deltaTime) {
			base.AdvanceTick (deltaTime);

			if (this.wind != null) {
				this.wind.AdvanceTick (deltaTime);
			}
			
			for (int i = 0; i < this.bosses.Count; ++i) {
				this.bosses[i].AdvanceTick (deltaTime);
			}

			// The handler is created in OnLoadBegin, so ticks must not start before loading has
			// begun.
			this.outmapUnitsHandler.AdvanceTick (deltaTime);

			if (this.mapAutoSkills != null) {
				this.mapAutoSkills.AdvanceTick (deltaTime);
			}
		}

		public override void OnRestart () {
			base.OnRestart ();

			// A new handler restarts the outmap move schedule from zero.
			this.outmapUnitsHandler = new OutmapUnitsHandler (this);

			Battle.current.visualEffects.StopVisualEffects (this, null);

			// The visualizer is taken before InitToad replaces the toad, and InitVisualizers hands
			// it to the new toad.
			var toadVisualizer = this.toad == null ? null : this.toad.GetToadVisualizer ();
			this.wind = new Wind (this, this.mapEnvironment.wind);

			this.bosses.Clear ();
			this.InitToad ();
			this.InitFlyBomb ();
			this.InitAutoSkill ();

			this.InitVisualizers (toadVisualizer);
		}

		public void InitVisualizers (ToadVisualizer toadVisualizer) {
			this.SetToadVisualizer (toadVisualizer);
			
			for (int i = 0; i < bosses.Count; ++i) {
				bosses[i].InitVisualizer ();
			}
		}

		private void SetToadVisualizer (ToadVisualizer toadVisualizer) {
			if (this.toad == null) {
				return;
			}
			this.toad.SetToadVisualizer (toadVisualizer);
		}

		private int _effectOwnerId = -1;
		public int effectOwnerId { get { return this._effectOwnerId; } set { this._effectOwnerId = value; } }
		public Player player { get { return Battle.current.players.neutral; } }

		public void ShowVisualEffect (SkillVisualEffect visualEffect) {
			// The first time a prefab is shown, it gets a one-instance pool under the battle
			// window and is remembered so OnUnload can clear that pool. The effect is registered
			// under this module, which OnRestart uses to stop it, and is then spawned at the
			// origin.
			if (this.visualEffectsPrefabs.Contains (visualEffect) == false) {
				this.visualEffectsPrefabs.Add (visualEffect);
				visualEffect.CreatePool (1, Battle.current.GetRoot ().GetWindow ().transform);
			}

			Battle.current.visualEffects.StartVisualEffect (this, visualEffect);

			var ve = visualEffect.Spawn (Vector3.zero);
			ve.Apply ();
		}

		public override void OnUnload (System.Action callback) {
			// Skill data, bosses and effect pools are released before the base unload gets the
			// callback.
			for (int i = 0; i < this.mapEnvironment.skillPairs.Length; ++i) {
				this.mapEnvironment.skillPairs[i].skillData.OnUnload ();
			}

			for (int i = 0; i < this.bosses.Count; ++i) {
				this.bosses[i].OnUnload ();
			}

			for (int i = 0; i < this.visualEffectsPrefabs.Count; ++i) {
				this.visualEffectsPrefabs[i].ClearPool ();
			}
			this.visualEffectsPrefabs.Clear ();

			base.OnUnload (callback);
		}

		public float GetWindMultiplier (Vector2 unitDirection) {
			// With no wind the multiplier is 0.
			if (wind == null) {
				return 0;
			}
			return this.wind.GetWindMultiplier (unitDirection);
		}
	}
}
