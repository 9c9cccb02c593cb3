namespace BRINOLIO.Database.EnergySkills.Modificators {
    using System;
    using UnityEngine;

    /// <summary>
    /// Production limit on target points: while it is on, a house stops producing once it holds
    /// maxUnitProductionLimit units, or its own maximum if that is lower; with several limits the
    /// lowest wins. Zero or less sets no limit.
    /// </summary>
    [Serializable]
    public class PointsProductionLimit : SkillPointModificatorInfoBase {

        [Header("Limit")]
        public int maxUnitProductionLimit = 10;

        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            return new Modificator(this);
        }

        /// <summary>
        /// The houses of its points read the limit from it while it is on them.
        /// </summary>
        public class Modificator : PointsModificatorBase {

            public Modificator(PointsProductionLimit info) : base(info) {

                this.info = info;

            }

            public PointsProductionLimit info { get; private set; }

            public override ModificatorBase Clone() {

                var clone = base.Clone() as Modificator;
                if (clone == null) return null;

                clone.info = this.info;

                return clone;

            }

        }

    }

}
