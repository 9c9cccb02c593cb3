/*
 * Defines a skill modificator asset whose runtime Modificator moves a point along an ellipse
 * around the skill element's mouse position on every tick. At that point it kills units through
 * the element's units filter, and on a timer it kills units held by points that the asset's own
 * points filter finds. The visual effect holder is looked up once and then moved to the point.
 * Clone carries the angle, the expansion and the timer, so a copied modificator continues the same
 * orbit.
 */
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Modules.VisualEffects;
using static BRINOLIO.Gameplay.PlayerStatistic;
using BRINOLIO.Gameplay.Scene;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRINOLIO.Database.EnergySkills.Modificators {
    public class UnitsTornado : SkillUnitsModificatorInfoBase {

        /// <summary>
        /// Tuning data shared by every Modificator created from this asset: ellipseSize is the full
        /// width and height of the orbit, and angularSpeed is in degrees per second.
        /// </summary>
        [Header("Parameters")]
        public Vector2 ellipseSize;
        public float angularSpeed;
        public float startAngle;
        public float expandEllipseDuration;
        /// <summary>
        /// killUnitsPerSecond sets the interval of KillUnitsFromBuildings, and filter must be a
        /// SkillPointsFilter for that step to do anything.
        /// </summary>
        [Header("House filter")]
        public float killUnitsPerSecond;
        public SkillFilterBase filter;

        public override ModificatorBase Create() {

            return new Modificator(this);

        }

        public class Modificator : UnitsModificatorBase {

            private readonly UnitsTornado tornadoInfo;
            private float currentAngle;
            private float currentExpanding;
            
            private bool isSkillEffectInited = false;
            private VisualEffectHolder _tornadoEffectHolder;
            /// <summary>
            /// The flag is set before the lookup, so when no holder is found the null result is
            /// cached and the lookup is not retried.
            /// </summary>
            private VisualEffectHolder tornadoEffectHolder
            {
                get {
                    if (this.isSkillEffectInited == true) {
                        return this._tornadoEffectHolder;
                    }
                    this.isSkillEffectInited = true;
                    var holders = Battle.current.visualEffects.GetHolders(this, null);
                    if (holders == null || holders.Count == 0) return null;
                    this._tornadoEffectHolder = holders[0];
                    return this._tornadoEffectHolder;
                }
            }

            /// <summary>
            /// Counts down to the next kill from points; it starts at zero, so the first tick kills
            /// at once.
            /// </summary>
            private float killFromPointTimer;

            public Modificator(UnitsTornado info) : base(info) {

                this.tornadoInfo = info;

            }

            public override ModificatorBase Clone() {

                var instance = base.Clone() as Modificator;
                if (instance == null) return null;

                instance.currentAngle = this.currentAngle;
                instance.currentExpanding = this.currentExpanding;
                instance.killFromPointTimer = this.killFromPointTimer;
                return instance;

            }

            public override void AdvanceTick(float deltaTime) {

                base.AdvanceTick(deltaTime);

                this.UpdateTornado(deltaTime);

            }

            private void UpdateTornado(float deltaTime) {

                // Degrees are turned into radians and wrapped into 0..2π; with 90 degrees per
                // second and deltaTime 0.5 the angle grows by about 0.785 radians.
                this.currentAngle += deltaTime * this.tornadoInfo.angularSpeed * Mathf.Deg2Rad;
                this.currentAngle = Mathf.Repeat(this.currentAngle, Mathf.PI * 2f);

                // A non-positive duration shows the full ellipse at once; otherwise, with duration
                // 2 and 0.5 s ticks, currentExpanding goes 0.25, 0.5, 0.75, 1 and then stays
                // clamped at 1.
                if (this.tornadoInfo.expandEllipseDuration <= 0f) {

                    this.currentExpanding = 1f;

                } else {

                    this.currentExpanding += deltaTime / this.tornadoInfo.expandEllipseDuration;
                    this.currentExpanding = Mathf.Clamp01(this.currentExpanding);

                }

                // The unit circle point is halved and then scaled, so ellipseSize is a diameter:
                // with angle 0, full expansion and size (4, 2) the offset is (2, 0).
                var newPosition = ((this.currentExpanding * new Vector2(Mathf.Cos(this.currentAngle), Mathf.Sin(this.currentAngle)))/2f);
                newPosition.Scale(this.tornadoInfo.ellipseSize);

                var position = this.skillElement.mousePosition + newPosition;

                var effectHolder = this.tornadoEffectHolder;
                if (effectHolder != null) {

                    effectHolder.position = position;

                }

                // Kill units
                this.KillUnits(position);
                
                // Kill units from points and buildings
                this.KillUnitsFromBuildings(deltaTime, position);
                
            }

            private void KillUnits(Vector2 position) {

                // Units are found with the element's filter, not the asset's filter, and are
                // searched around the orbiting point rather than the cursor.
                var unitsFilter = this.element.filter as SkillUnitsFilter;
                if (unitsFilter == null) return;

                var units = unitsFilter.GetUnits(this.skillElement, position, false);

                for (int i = 0; i < units.Count; ++i) {

                    var unit = units[i] as Unit;
                    if (unit == null) continue;
                    // Each killed unit is recorded under the skill death statistic and adds one to
                    // the battle's affected units count.
                    unit.Kill(Key.UnitsDeadBySkills, false, false, false, UnitSoulDrawer.EffectType.None);
                    Battle.current.skills.AddAffectedUnitsCount(1);

                }

            }

            private void KillUnitsFromBuildings(float deltaTime, Vector2 position) {
                
                // The interval is restored to its full length, so any overshoot below zero is
                // dropped; with 0.1 s ticks and 4 kills per second the timer goes 0.25, 0.15,
                // 0.05, then fires at -0.05.
                this.killFromPointTimer -= deltaTime;
                if (this.killFromPointTimer > 0f) return;
                // The timer is reset before the filter checks, so the interval keeps running even
                // when no points filter or no points are present.
                this.killFromPointTimer = 1.0f / this.tornadoInfo.killUnitsPerSecond;

                var filter = this.tornadoInfo.filter as SkillPointsFilter;
                if (filter == null) return;

                var points = filter.GetPoints(this.skillElement, position);
                if (points == null) return;

                for (int i = 0; i < points.Count; ++i) {

                    var point = points[i] as PointInfo;
                    if (point == null) continue;
                    // Each point found loses one unit per firing, credited to this modificator's
                    // owner.
                    point.KillUnits(this.owner, 1, Key.UnitsDeadBySkills, false);

                }

            }

        }

    }

}
