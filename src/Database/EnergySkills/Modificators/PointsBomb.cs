/*
 * Bomb modificator on points with two effects. On use it kills killPercent of the unit value at
 * each point. Separately, every tick counts down waveDelay. Once it runs out, the wave anchors at
 * the first point's position, and from then on each tick kills every unit that waveFilter returns
 * there, updating the owner's kill statistics and the skill module's affected count.
 */
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using SkillUnitsFilter = BRINOLIO.Database.EnergySkills.Filters.SkillUnitsFilter;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PointsBomb : SkillPointModificatorInfoBase, IModifiableUnitsCount, IModifiableEffectForce
    {
        public SkillFilterBase waveFilter;

        /// <summary>
        /// Percentage of each point's unit value killed on use.
        /// </summary>
        public float killPercent = 75f;

        /// <summary>
        /// Seconds before the wave starts; also reported, negated, as the time shift.
        /// </summary>
        public float waveDelay = 2f;

        public override ModificatorBase Create()
        {
            return new Modificator(this);
        }

        public float effectUnitsCount
        {
            get { return this.killPercent; }
            set { this.killPercent = value; }
        }

        public float effectUnitsCountFromValue { get; set; }

        public float effectUnitsCountToValue { get; set; }

        public float effectForce
        {
            get
            {
                SkillUnitsFilter skillUnitsFilter = this.waveFilter as SkillUnitsFilter;
                // Only a SkillUnitsFilter carries a range velocity; any other filter reads as 0
                // and ignores writes.
                return skillUnitsFilter != null ? skillUnitsFilter.rangeVelocity : 0f;
            }
            set
            {
                SkillUnitsFilter skillUnitsFilter = this.waveFilter as SkillUnitsFilter;
                if (skillUnitsFilter == null) return;
                
                skillUnitsFilter.rangeVelocity = value;
            }
        }

        public float effectForceFromValue { get; set; }

        public float effectForceToValue { get; set; }

        public class Modificator : PointsModificatorBase
        {
            public readonly PointsBomb info;
            private float waveDelayTimer;
            private bool isWaveStarted;

            private Vector2 wavePosition;

            public Modificator(PointsBomb info) : base(info)
            {
                this.info = info;
                // The timer starts full and counts down in UpdateWave.
                this.waveDelayTimer = this.info.waveDelay;
            }

            public override float timeShift
            {
                get { return -this.info.waveDelay; }
            }

            public override ModificatorBase Clone()
            {
                var result = base.Clone() as Modificator;
                if (result == null) return null;

                // Timer, start flag and anchor are copied so a clone resumes the wave at the same
                // stage.
                result.waveDelayTimer = this.waveDelayTimer;
                result.isWaveStarted = this.isWaveStarted;
                result.wavePosition = this.wavePosition;

                return result;
            }

            protected override bool Use()
            {
                if (base.Use() == false) return false;

                this.Explode();

                return true;
            }

            private void Explode()
            {
                for (int i = 0; i < this.points.Count; i++)
                {
                    var point = this.points[i];
                    // E.g. a value of 10 at 75 percent gives 7.5, truncated to 7 units killed.
                    var value = point.baseModule.value * this.info.killPercent / 100f;

                    point.KillUnits(this.owner, (int)value, PlayerStatistic.Key.UnitsDeadBySkills, false);
                }
            }

            private void StartWaveEffect()
            {
                if (this.points.Count == 0) return;
                
                // With no points the anchor stays at the zero vector.
                this.wavePosition = this.points[0].position;
            }

            public override void AdvanceTick(float deltaTime)
            {
                base.AdvanceTick(deltaTime);

                this.UpdateWave(deltaTime);
            }

            private void UpdateWave(float deltaTime)
            {
                this.waveDelayTimer -= deltaTime;

                // Positive time left means the wave has not begun; at exactly zero it starts.
                if (this.waveDelayTimer > 0f) return;
                if (this.isWaveStarted == false)
                {
                    this.StartWaveEffect();
                    // The anchor is set once; later ticks reuse it.
                    this.isWaveStarted = true;
                }

                // Runs every tick after the delay, not once, so units entering the filter later
                // are also killed.
                var units = this.info.waveFilter.GetObjects(this.skillElement, this.wavePosition, -this.info.waveDelay);
                for (int i = 0; i < units.Count; i++)
                {
                    // Objects from the filter that are not units are skipped.
                    var unit = units[i] as Gameplay.Modules.Units.Unit;
                    if (unit == null) continue;

                    unit.Kill(Gameplay.PlayerStatistic.Key.UnitsDeadBySkills, false);
                    this.skillElement.owner.stats.Add(PlayerStatistic.Key.UnitsKilledByPlayerSkills, 1f);
                    Battle.current.skills.AddAffectedUnitsCount(1);
                }
            }
        }
    }
}
