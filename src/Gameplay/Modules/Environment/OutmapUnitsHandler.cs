/*
 * Sends units from off-map points onto map points at times set in the map's outmap settings, and
 * can repeat that schedule.
 */
using System.Linq;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Gameplay.Modules.Environment {
	public class OutmapUnitsHandler {
		private readonly OutmapUnits outmapUnits;

		public OutmapUnitsHandler (Environment.Module module) {
			this.outmapUnits = module.mapEnvironment.outmapUnits;
			if (this.outmapUnits.moveActions != null) {
				if (this.outmapUnits.moveActions.Length > 0) {
					// Sorted once by time, so UpdateTimer can fire actions by walking an index.
					this.moveActions = this.outmapUnits.moveActions.OrderBy (x => x.time).ToList ();
				}
			}

			this.isEditor = Battle.current.HasMode (Battle.Mode.Editor);
			this.hasUncompleteMoves = this.moveActions != null && this.moveActions.Count > 0;
		}

		public bool hasUncompleteMoves { get; private set; }

		float timer;
		readonly System.Collections.Generic.List<OutmapUnits.MoveAction> moveActions;

		public void AdvanceTick (float deltaTime) {
			this.UpdateTimer (deltaTime);
		}

		int currentActionIndex;

		readonly bool isEditor;

		void UpdateTimer (float deltaTime) {
			if (this.isEditor == true) {
				return;
			}

			if (this.moveActions == null) {
				return;
			}

			// The timer is compared before it grows, so an action at time 0 fires on the first
			// tick, and every due action fires in the same tick. Example: with times 0, 1, 1 and
			// deltaTime 0.5, tick one fires the first action and tick three fires the other two.
			if (this.currentActionIndex < this.moveActions.Count) {
				while (this.currentActionIndex < this.moveActions.Count) {
					var action = this.moveActions[this.currentActionIndex];
					if (action.time > this.timer) {
						break;
					}
					this.UseAction (action);
					this.currentActionIndex += 1;
				}

				if (this.currentActionIndex >= this.moveActions.Count) {
					this.hasUncompleteMoves = false;
				}
			}

            this.timer += deltaTime;
			// Reaching the repeat duration restarts the schedule from the first action and drops
			// any overshoot.
			if (this.outmapUnits.timerRepeatDuration > 0f && this.timer >= this.outmapUnits.timerRepeatDuration) {
				this.timer = 0f;
				this.currentActionIndex = 0;
			}
		}

		private void UseAction (OutmapUnits.MoveAction action) {
			// from is offset into the outmap point list: with sourcePointsIndexFrom 100, a from of
			// 102 selects outmapPoints[2].
			var pointFrom = action.from - this.outmapUnits.sourcePointsIndexFrom;
			
			var gameplayModule = Battle.current.gameplay;
			PointInfo outMapPoint = gameplayModule.outmapPoints[pointFrom];
			PointInfo toPoint = gameplayModule.points[action.to];
			outMapPoint.GoUnchecked (toPoint, action.count);
		}
	}
}
