/*
 * While active, the values shown on target points are hidden. Use and OnDeactivate both call
 * ShowHideValue(false) on each point. On deactivation, the local player's selection of these
 * points is also cleared when the local player owns the skill. Calling OnUsed ends the effect by
 * having the skill element deactivate this modificator. The percent setting is exposed through the
 * unit-count properties.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using System.Linq;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using UnityEngine;
    using UnityEngine.UI.Windows.Plugins.GameData;

    /// <summary>
    /// Enemy points produce units in target points.
    /// </summary>
    public class PointsHypnosis : SkillPointModificatorInfoBase, IModifiableUnitsCount {

        /// <summary>
        /// Stored as a GDFloat; the three unit-count properties read it through Get and write it
        /// through ForceSet.
        /// </summary>
        [Header("Percent [0-100]")] public GDFloat percent;

        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            return new Modificator(this);
        }
        
        public float effectUnitsCount { get { return this.percent.Get(); } set { this.percent.ForceSet(value); } }
        public float effectUnitsCountFromValue { get { return this.percent.Get(); } set { this.percent.ForceSet(value); } }
        public float effectUnitsCountToValue { get { return this.percent.Get(); } set { this.percent.ForceSet(value); } }
        
        public class Modificator : PointsModificatorBase {

            /// <summary>
            /// Takes only the base info, since the modificator stores no settings of its own.
            /// </summary>
            public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase) {}

            protected override bool Use() {

                if (base.Use() == false) return false;
                
                for (int i = 0; i < this.points.Count; ++i) {
                    this.points[i].ShowHideValue(false);
                }

                return true;
            }

            public override bool OnDeactivate() {

                // The base result is ignored; this method always returns true.
                base.OnDeactivate();

                var battle = Battle.current;
                // Selection is cleared only when the local player owns the skill and an input
                // module exists.
                if (this.skillElement.owner == battle.players.me && battle.input != null) {
                    battle.input.ClearSelectedPoints(this.points.Select(x => x.viewController));
                }

                for (int i = 0; i < this.points.Count; ++i) {
                    this.points[i].ShowHideValue(false);
                }

                return true;
                
            }

            /// <summary>
            /// Public hook that deactivates this instance through the skill element.
            /// </summary>
            public void OnUsed() {

                this.skillElement.Deactivate(this);
                
            }
        }

    }

}
