/*
 * Keeps one AutoSkill per spline in the map's auto skill data and forwards each tick to them. Its
 * Value list holds the same Value objects as its AutoSkills, so a copied snapshot can rebuild them
 * later through RestoreState.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Database.EnergySkills;

namespace BRINOLIO.Gameplay.Modules.Environment {
	public class MapAutoSkills {
		private readonly BRINOLIO.Database.Map.AutoSkills autoSkills;
		private readonly Environment.Module module;

		public Value values = new Value ();

		public MapAutoSkills (Environment.Module module, BRINOLIO.Database.Map.AutoSkills autoSkills) {
			this.module = module;
			this.autoSkills = autoSkills;
		}

		private void RemoveSkills () {
			for (int i = 0; i < skills.Count; ++i) {
				skills[i].Remove ();
			}
			values.skills.Clear ();
			skills.Clear ();
		}

		readonly List<AutoSkill> skills = new List<AutoSkill> ();

		/// <summary>
		/// A null auto skill set leaves the current skills in place. Otherwise the old skills are
		/// deactivated before new ones are built.
		/// </summary>
		public void InitSkills () {
			if (this.autoSkills == null) {
				return;
			}

			RemoveSkills ();

			if (this.autoSkills.skillSplines == null) {
				return;
			}

			for (int i = 0; i < this.autoSkills.skillSplines.Count; ++i) {
				var skill = new AutoSkill (module, this.autoSkills.skillSplines[i]);
				this.skills.Add (skill);
				values.skills.Add (skill.values);
			}
		}

		public void AdvanceTick (float deltaTime) {
			for (int i = 0; i < skills.Count; ++i) {
				skills[i].AdvanceTick (deltaTime);
			}
		}

		public void RestoreState () {
			this.skills.Clear ();

			for (int i = 0; i < values.skills.Count; ++i) {
				// The parameterless constructor skips spline setup and the immediate emission, so
				// a restored skill carries only its saved state.
				var skill = new AutoSkill ();
				skill.values = values.skills[i];
				skill.RestoreState ();
				this.skills.Add (skill);
			}
		}

		public class Value {
			public List<AutoSkill.Value> skills = new List<AutoSkill.Value> ();
			
			public void CopyFrom (MapAutoSkills.Value values) {
				this.skills = new List<AutoSkill.Value> (values.skills.Count);
				for (int i = 0; i < values.skills.Count; ++i) {
					var skill = new AutoSkill.Value ();
					skill.CopyFrom (values.skills[i]);
					this.skills.Add (skill);	
				}
			}
		}
	}
}
