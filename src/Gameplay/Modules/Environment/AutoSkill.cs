/*
 * Starts skills for the neutral player at the first point of a map spline and moves each started
 * skill element along that spline. The constructor builds the spline and picks the skill data.
 * AdvanceTick counts down the emit timer first and then moves the tracked skills. Remove
 * deactivates whatever is left. All mutable state lives in a Value object that the private
 * properties forward to, so assigning a saved values and calling RestoreState replaces the whole
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;

namespace BRINOLIO.Gameplay.Modules.Environment {
	public class AutoSkill {
		public Value values = new Value ();

		public AutoSkill () {}
		/// <summary>
		/// Skill data comes from the first map skill pair whose type matches the spline. If none
		/// matches, skillData stays null and CreateSkill never emits. With an emit period of zero
		/// or less, one emission is tried here, and UpdateCreateSkillTimer never emits again.
		/// </summary>
		public AutoSkill (Environment.Module module, BRINOLIO.Database.Map.AutoSkills.SkillSpline skillSplineInfo) {
			this.skillSplineInfo = skillSplineInfo;
			this.skillsSpline = new SkillsSpline ();

			this.skillsSpline.SetPoints (this.skillSplineInfo.points.ToArray (), this.skillSplineInfo.loop);

			var skillPairInfo = module.mapEnvironment.skillPairs.FirstOrDefault (x => x.skillType == this.skillSplineInfo.skillType);
			if (skillPairInfo != null) {
				this.skillData = skillPairInfo.skillData;
			}
			if (this.skillData != null) {
				this.skillData.PrepareRangeEffectPool ();
			}

			this.createSkillTimer = this.skillSplineInfo.emitPeriod;
			if (this.createSkillTimer <= 0f) {
				CreateSkill ();
			}
		}

		private BRINOLIO.Database.Map.AutoSkills.SkillSpline skillSplineInfo {
			get { return values.skillSplineInfo; }
			set { values.skillSplineInfo = value; }
		}

		private SkillsSpline skillsSpline {
			get { return values.skillsSpline; }
			set { values.skillsSpline = value; }
		}
		private SkillData skillData {
			get { return values.skillData; }
			set { values.skillData = value; }
		}
		
		private float createSkillTimer {
			get { return values.createSkillTimer; }
			set { values.createSkillTimer = value; }
		}

		/// <summary>
		/// Deactivates every tracked element and empties both the wrapper list and the saved value
		/// list, so a later RestoreState has nothing to rebuild.
		/// </summary>
		public void Remove () {
			for (int i = 0; i < activeSkills.Count; ++i) {
				activeSkills[i].skillElement.OnDeactivate ();
			}
			activeSkills.Clear ();

			values.activeSkills.Clear ();
		}

		public void AdvanceTick (float deltaTime) {
			UpdateCreateSkillTimer (deltaTime);
			UpdateMovingSkills (deltaTime);
		}

		/// <summary>
		/// The overshoot is kept: with a period of 2 and a timer that falls to -0.3, the next
		/// emission comes after 1.7 more seconds. Only one emission happens per tick, even when
		/// deltaTime spans several periods.
		/// </summary>
		private void UpdateCreateSkillTimer (float deltaTime) {
			if (skillSplineInfo.emitPeriod <= 0f) {
				return;
			}

			createSkillTimer -= deltaTime;
			if (createSkillTimer > 0f) {
				return;
			}

			CreateSkill ();
			createSkillTimer += skillSplineInfo.emitPeriod;
		}

		readonly List<RallySkill> activeSkills = new List<RallySkill> ();

		private void UpdateMovingSkills (float deltaTime) {
			// Splines with fewer than two points have nothing to move along, and CreateSkill keeps
			// no handles for them.
			if (skillSplineInfo.points.Count < 2) {
				return;
			}

			bool hasRemoved = false;
			for (int i = 0; i < activeSkills.Count; ++i) {
				var activeSkill = activeSkills[i];
				activeSkill.distance += deltaTime * skillSplineInfo.velocity;
				// Only the single skill made at start on a looping spline wraps into [0, length).
				// Skills emitted on a timer run off the end and are removed.
				if (skillSplineInfo.loop && skillSplineInfo.emitPeriod <= 0f) {
					activeSkill.distance = Mathf.Repeat (activeSkill.distance, skillsSpline.length);
				}

				var newPosition = skillsSpline.InterpolateByDistance (activeSkill.distance);
				// An element that no longer resolves is dropped without OnDeactivate.
				if (activeSkill.skillElement == null) {
					activeSkill.readyToRemove = true;
					hasRemoved = true;
					continue;
				}
				activeSkill.skillElement.MoveTo (newPosition);

				// Leaving either end deactivates the element. Removal from the list waits until
				// after the loop so the indices stay valid.
				if (activeSkill.distance < 0 || activeSkill.distance > skillsSpline.length) {
					activeSkill.readyToRemove = true;
					hasRemoved = true;
					activeSkill.skillElement.OnDeactivate ();
				}
			}

			if (hasRemoved == false) {
				return;
			}

			activeSkills.RemoveAll (x => x.readyToRemove == true);

			// The saved list is rebuilt from the survivors, so it keeps sharing each RallySkill's
			// Value object.
			values.activeSkills = activeSkills.Select (x => x.values).ToList ();
		}

		public class RallySkill {
			private SkillElement _skillElement;
			public SkillElement skillElement {
				// Resolves lazily by id through the current battle. A failed lookup sets the id to
				// -1, so later reads return null without searching again.
				get {
					if (values.skillElementId < 0) {
						return null;
					}

					if (this._skillElement != null) {
						return this._skillElement;
					}

					this._skillElement = Battle.current.skills.GetSkillElement (values.skillElementId);
					if (this._skillElement == null) {
						values.skillElementId = -1;
					}
					return this._skillElement;
				}
				set {
					this._skillElement = value;
					values.skillElementId = value != null ? value.uniqueId : -1;
				}
			}
			public Value values = new Value ();
			public float distance {
				get { return values.distance; }
				set { values.distance = value; }
			}
			public bool readyToRemove {
				get { return values.readyToRemove; }
				set { values.readyToRemove = value; }
			}

			public class Value {
				public float distance = 0f;
				public bool readyToRemove = false;

				public int skillElementId = -1;

				public void CopyFrom (AutoSkill.RallySkill.Value values) {
					this.skillElementId = values.skillElementId;
					this.distance = values.distance;
					this.readyToRemove = values.readyToRemove;
				}
			}
		}

		readonly List<SkillElement> tempList = new List<SkillElement> ();

		private void CreateSkill () {
			if (this.skillData == null) {
				return;
			}

			int pointsCount = skillSplineInfo.points.Count;
			if (pointsCount == 0) {
				return;
			}
			
			var battle = Battle.current;
			var owner = battle.players.neutral;

			tempList.Clear ();
			// tempList is a reused buffer that the battle fills with the elements it started at
			// the first spline point.
			battle.skills.StartSkillForPlayer (owner, skillSplineInfo.points[0], this.skillData, tempList);

			var needMove = pointsCount > 1;
			if (needMove == false) {
				tempList.Clear ();
				return;
			}

			for (int i = 0; i < tempList.Count; ++i) {
				var rallySkill = new RallySkill ();
				rallySkill.skillElement = tempList[i];
				activeSkills.Add (rallySkill);
				// The same Value instance goes into the saved list, so movement shows up in the
				// snapshot with no extra copying.
				values.activeSkills.Add (rallySkill.values);
			}
			tempList.Clear ();
		}

		/// <summary>
		/// Rebuilds wrappers around the saved values. Their elements resolve through the stored ids
		/// on first access.
		/// </summary>
		public void RestoreState () {
			activeSkills.Clear ();

			for (int i = 0; i < values.activeSkills.Count; ++i) {
				var rallySkill = new RallySkill ();
				rallySkill.values = values.activeSkills[i];

				this.activeSkills.Add (rallySkill);
			}
		}

		public class Value {
			public BRINOLIO.Database.Map.AutoSkills.SkillSpline skillSplineInfo;
			public SkillsSpline skillsSpline;
			public SkillData skillData;

			public float createSkillTimer;

			public List<RallySkill.Value> activeSkills = new List<RallySkill.Value> ();
			
			/// <summary>
			/// Spline info, spline and skill data stay shared references. Each tracked skill's
			/// Value is copied, so later movement cannot change the snapshot.
			/// </summary>
			public void CopyFrom (AutoSkill.Value values) {
				this.skillSplineInfo = values.skillSplineInfo;
				this.skillsSpline = values.skillsSpline;
				this.skillData = values.skillData;
				this.createSkillTimer = values.createSkillTimer;

				this.activeSkills = new List<RallySkill.Value> (values.activeSkills.Count);
				for (int i = 0; i < values.activeSkills.Count; ++i) {
					var value = new RallySkill.Value ();
					value.CopyFrom (values.activeSkills[i]);
					this.activeSkills.Add (value);
				}
			}
		}
	}
}
