namespace BRINOLIO.Database.EnergySkills.Modificators {
    using System;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Modules.Units;
    using UnityEngine;

    /// <summary>
    /// Reaver on target towers: while it is on, each unit such a tower kills leaves no soul and
    /// joins the tower's garrison as unitsPerKill units instead.
    /// </summary>
    [Serializable]
    public class PointsReaver : SkillPointModificatorInfoBase {

        [Header("Reaver")]
        public float unitsPerKill = 1f;

        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            return new Modificator(this);
        }

        public class Modificator : PointsModificatorBase {

            public Modificator(PointsReaver info) : base(info) {

                this.info = info;

            }

            public PointsReaver info { get; private set; }

            /// <summary>
            /// Called by the tower of point for each unit it kills, before the unit dies.
            /// </summary>
            public void OnUnitKilled(PointInfo point, Unit unit) {

                if (this.isUsed == false) return;

                point.baseModule.Add(this.info.unitsPerKill);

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
