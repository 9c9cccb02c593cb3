/*
 * A player modificator that raises the player's unitsAttackCoefficient by addValue on each
 * OnUnitLost call, never past maxValue. It records how much it actually added so that Revert can
 * take the amount back. The element's own activation does nothing.
 */
namespace BRINOLIO.Database.Skills
{
    using UnityEngine;

    public class UnitsLostAttackCoefficient : SkillInfoElement<UnitsLostAttackCoefficient>
    {

        [System.Serializable]
        public class Modificator : PlayerModificatorBase {
            
            public float addValue;
            public float maxValue;
            public float time;
            public bool timer;
            /// <summary>
            /// Running total of the raise this modificator has made, capped at maxValue; Clone
            /// copies it.
            /// </summary>
            private float increased;

            public Modificator() {}

            public Modificator(float addValue, float maxValue, float time)
            {
                this.addValue = addValue;
                this.increased = 0f;
                this.maxValue = maxValue;
                this.time = time;
                this.timer = this.time >= 0f;
            }
            public override ModificatorBase Clone() => new Modificator() {
                addValue = this.addValue,
                maxValue = this.maxValue,
                time = this.time,
                timer = this.timer,
                increased = this.increased,
            };

            public override bool AdvanceTick(float deltaTime)
            {
                // Without a timer this always returns true. With one, it counts down and returns
                // false once time drops below zero.
                if (this.timer == false) return true;

                this.time -= deltaTime;
                return this.time >= 0f;

            }

            /// <summary>
            /// Adds nothing on its own; the raise comes only from OnUnitLost.
            /// </summary>
            public override void Apply(Gameplay.Player player)
            {
                
            }

            public override void Revert(Gameplay.Player player)
            {
                // Untimed modificators keep their raise when reverted.
                if (this.timer == false) return;
                player.unitsAttackCoefficient -= this.increased;
                this.increased = 0f;
            }

            public override void OnUnitLost(Gameplay.Player player)
            {
                // With coefficient 1.2, addValue 0.5 and maxValue 1.5, newVal is 1.5 and increased
                // grows by 0.3. A coefficient already at 2 clamps to 1.5, which is below the
                // original, so the coefficient is unchanged and nothing is recorded.
                var originalVal = player.unitsAttackCoefficient;
                var newVal = originalVal;
                newVal += this.addValue;
                newVal = Mathf.Clamp(newVal, 0f, this.maxValue);
                // The recorded bonus is only what the coefficient actually moved, so
                // Revert takes off no more than was added.
                this.increased += Mathf.Max(0f, newVal - originalVal);
                this.increased = Mathf.Clamp(this.increased, 0f, this.maxValue);
                if (newVal > originalVal) {
                    player.unitsAttackCoefficient = newVal;
                }
                
            }

        }

        [UnityEngine.Header("Value")]
        public float addValue;
        public float maxValue;
        
        [UnityEngine.Header("Value")]
        public float autoDestroyOnTime = -1f;

        protected override void OnActivate()
        {
        }
        
    }
    
}
