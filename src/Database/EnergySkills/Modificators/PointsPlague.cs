namespace BRINOLIO.Database.EnergySkills.Modificators {
    using System;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Modules.Units;
    using UnityEngine;

    /// <summary>
    /// Plague on target points. A plagued point produces at productionSpeedCoefficient of its
    /// speed and shows its value to the caster's side, and the units that leave it carry the
    /// plague: entering a point of their own side, or one they catch, they infect it with
    /// infectionChancePercent chance, but only if at least waveTimeout seconds passed since units
    /// of that side last entered it. The infection is this skill again, cast on that point.
    /// </summary>
    [Serializable]
    public class PointsPlague : SkillPointModificatorInfoBase {

        [Header("Plague")]
        public float productionSpeedCoefficient = 0.5f;
        public float waveTimeout = 1f;
        [Header("Percent [0-100]")]
        public float infectionChancePercent = 100f;

        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            return new Modificator(this);
        }

        /// <summary>
        /// Marks a unit that leaves a point as a carrier of that point's plague (none for a null
        /// skill item) and shows the plague halo on it.
        /// </summary>
        public static void InitUnit(SkillItem plagueSkillItem, Unit unit) {

            unit.plagueSkillItem = plagueSkillItem;
            if (plagueSkillItem == null) return;

            unit.AddHalo(SkillEffectInfo.EffectType.Plague);

        }

        public class Modificator : PointsModificatorBase {

            public Modificator(PointsPlague info) : base(info) {

                this.info = info;

            }

            public PointsPlague info { get; private set; }

            /// <summary>
            /// A point keeps the first plague it got; units leaving it carry that one.
            /// </summary>
            protected override bool Use() {

                if (base.Use() == false) return false;

                var skillItem = this.skillElement.skillItem;
                for (int i = 0; i < this.points.Count; ++i) {

                    var point = this.points[i];
                    var values = point.baseModule.values;
                    if (values.plagueSkillItem == null) values.plagueSkillItem = skillItem;
                    point.ShowHideValue(false);

                }

                return true;

            }

            /// <summary>
            /// Cured: the point carries the plague of another plague still on it, or none.
            /// </summary>
            protected override void OnPointDeactivated(PointInfo point) {

                var other = point.GetFirstOrDefaultModificator<Modificator>(x => x != this && x.isUsed == true);
                point.baseModule.values.plagueSkillItem = other != null ? other.skillElement.skillItem : null;
                point.ShowHideValue(false);

            }

            public override ModificatorBase Clone() {

                var clone = base.Clone() as Modificator;
                if (clone == null) return null;

                clone.info = this.info;

                return clone;

            }

        }

    }

}
