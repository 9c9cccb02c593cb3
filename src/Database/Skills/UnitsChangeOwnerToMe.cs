/*
 * Gives each unit the filter picks at the skill position to the skill's owner. Activation attaches
 * the skill to every picked unit with a Modificator that records the unit's previous owner and the
 * new one. Deactivation picks units again and removes the skill from them. Whether ownership goes
 * back depends on the Modificator's timer.
 */
namespace BRINOLIO.Database.Skills
{
    using Gameplay.Modules.Units;

    public class UnitsChangeOwnerToMe : UnitsFilter<UnitsChangeOwnerToMe>
    {
        [System.Serializable]
        public class Modificator : UnitModificatorBase
        {
            public Gameplay.Player oldOwner;
            public Gameplay.Player newOwner;
            public float time;
            public bool timer;

            public Modificator() {}

            public Modificator(Gameplay.Player oldOwner, Gameplay.Player newOwner, float time)
            {
                this.oldOwner = oldOwner;
                this.newOwner = newOwner;
                this.time = time;
                // A negative time, such as the default autoDestroyOnTime of -1, leaves the timer
                // off.
                this.timer = this.time >= 0f;
            }

            public override ModificatorBase Clone() => new Modificator() {
                oldOwner = this.oldOwner,
                newOwner = this.newOwner,
                time = this.time,
                timer = this.timer,
            };

            /// <summary>
            /// With no timer this returns false at once. Otherwise it counts time down and returns
            /// true while time stays at or above zero: time 1 with steps of 0.4 gives 0.6, 0.2 and
            /// -0.2, returning true, true, false.
            /// </summary>
            public override bool AdvanceTick(float deltaTime)
            {
                if (this.timer == false) return false;

                this.time -= deltaTime;
                return this.time >= 0f;

            }

            public override void Apply(Unit unit)
            {
                unit.ChangeOwnerTo(this.newOwner);
            }

            public override void Revert(Unit unit)
            {
                // Without a timer, reverting leaves the unit with the new owner.
                if (this.timer == false) return;
                
                unit.ChangeOwnerTo(this.oldOwner);

            }

        }

        [UnityEngine.Header("Time")]
        public float autoDestroyOnTime = -1f;

        protected override void OnActivate()
        {
            var units = this.GetUnits(this.skillItem.position);
            foreach (var unit in units) {
                // oldOwner is taken from unit.owner at the moment of activation.
                unit.skills.AddSkill(unit, this.skillItem.skill, new Modificator(unit.owner,
                                                                          this.owner,
                                                                          this.autoDestroyOnTime));
            }
        }

        protected override void OnDeactivate()
        {
            // Units are picked afresh with the filter as it now stands, not taken from the set
            // handled at activation.
            var units = this.GetUnits(this.skillItem.position);
            foreach (var unit in units) {
                unit.skills.RemoveSkill(unit, this.skillItem.skill);
            }
        }

    }
    
}
