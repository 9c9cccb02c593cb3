/*
 * A player-filter skill whose own activation and deactivation do nothing, plus a modificator that
 * makes a player ignore morale while it is applied, optionally for a limited time.
 */
using BRINOLIO.Database.EnergySkills.Modificators;
using UnityEngine;

namespace BRINOLIO.Database.Skills
{
    public class MoraleIgnore : PlayersFilter<MoraleIgnore>
    {
        [Header("Time")]
        public float autoDestroyOnTime = -1f;

        protected override void OnActivate()
        {
        }

        protected override void OnDeactivate()
        {
        }

        [System.Serializable]
        public class Modificator : PlayerModificatorBase
        {
            public float time;
            public bool timer;

            public Modificator()
            { }
            
            public Modificator(float time)
            {
                this.time = time;
                // Any negative time turns the timer off; zero or more starts a countdown.
                this.timer = this.time >= 0f;
            }
            
            /// <summary>
            /// Untimed modificators return false at once. Timed ones count down and return true
            /// while the time left is zero or more: 1.0 with ticks of 0.4 gives true, true, then
            /// false at -0.2.
            /// </summary>
            public override bool AdvanceTick(float deltaTime)
            {                
                if(!timer)
                {
                    return false;
                }
                time -= deltaTime;
                return (time >= 0f);
            }

            public override ModificatorBase Clone()
            {
                return new Modificator()
                {
                    time = time,
                    timer = timer
                };
            }

            public override void Apply(Gameplay.Player player)
            {
                player.IgnoreMoraleBegin();
            }

            public override void Revert(Gameplay.Player player)
            {
                // Only a timed modificator ends the morale ignore on revert; an untimed one leaves
                // it begun.
                if(timer)
                {
                    player.IgnoreMoraleEnd();
                }
            }
        }
    }
}
