/*
 * Defines a one-shot skill that spreads a configured number of units over the affected points in
 * round-robin order and places them inside each point for the skill owner. The modificator then
 * deactivates itself. The three ignore flags are read from the info when the modificator is built,
 * and Clone copies them with the info. The three effectUnitsCount properties all read and write
 * the same unitsCount, and the setters truncate floats to int.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI.Windows.Plugins.GameData;
using ME;

namespace BRINOLIO.Database.EnergySkills.Modificators {
    using Gameplay;
    using Gameplay.Modules;
    using Gameplay.Modules.Gameplay;
    using System;
    using Skills;

    [System.Serializable]
    public class PointsSabotage : SkillUnitsModificatorInfoBase, IModifiableUnitsCount {

        [Header("Parameters")]
        public GDInt unitsCount;
        public GDBool ignoreMorale;
        public GDBool ignoreSmithies;
        public GDBool ignoreBuildingShield;

        public class Modificator : PointsModificatorBase {

            public Modificator(PointsSabotage info) : base(info) {

                this.info = info;
                this.ignoreMorale = info.ignoreMorale.Get();
                this.ignoreSmithies = info.ignoreSmithies.Get();
                this.ignoreBuildingShield = info.ignoreBuildingShield.Get();

            }

            public PointsSabotage info { get; private set; }
            /// <summary>
            /// Overrides the base flag to false for this modificator.
            /// </summary>
            public override bool addModificatorToPoint { get { return false; } }

            public bool ignoreMorale { get; private set; }
            public bool ignoreSmithies { get; private set; }
            public bool ignoreBuildingShield { get; private set; }

            public override ModificatorBase Clone() {

                var copy = base.Clone() as Modificator;
                if (copy == null) return null;

                copy.info = this.info;
                copy.ignoreMorale = this.ignoreMorale;
                copy.ignoreSmithies = this.ignoreSmithies;
                copy.ignoreBuildingShield = this.ignoreBuildingShield;

                return copy;

            }

            protected override bool Use() {

                // A failed base use still deactivates the modificator, so the skill ends whether
                // or not the units are placed.
                if (base.Use() == false) {

                    this.skillElement.Deactivate(this);
                    return false;

                }

                // At most one point per unit receives units. With 2 points and 5 units, count is
                // 2. With 5 points and 3 units, count is 3. When count is zero the method returns
                // true without deactivating.
                var count = Mathf.Min(this.points.Count, this.info.unitsCount.Get());
                if (count == 0) return true;

                var counts = new int[count];
                var total = this.info.unitsCount.Get();
                var index = 0;
                var pointsList = this.points.ToList();

                // Deals units one at a time and wraps the index back to zero. With 5 units over 2
                // points this gives counts [3, 2].
                while (total > 0) {

                    counts[index++]++;
                    total--;
                    if (index >= count) index = 0;

                }

                for (int i = 0; i < counts.Length; ++i) {

                    // Points are taken in list order, so when there are more points than units,
                    // only the first count points get units.
                    pointsList[i].Inside(this.skillElement.owner, 1f, counts[i], true, true, null, this);

                }

                // Deactivates right after placing the units, so each use acts once.
                this.skillElement.Deactivate(this);

                return true;

            }

        }

        public override ModificatorBase Create() {

            return new Modificator(this);

        }

        public float effectUnitsCount { get { return this.unitsCount.Get(); } set { this.unitsCount.ForceSet((int)value); } }
        public float effectUnitsCountFromValue { get { return this.unitsCount.Get(); } set { this.unitsCount.ForceSet((int)value); } }
        public float effectUnitsCountToValue { get { return this.unitsCount.Get(); } set { this.unitsCount.ForceSet((int)value); } }

    }

}
