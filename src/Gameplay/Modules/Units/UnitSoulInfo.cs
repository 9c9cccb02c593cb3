/*
 * Scene-object info for a flying soul. Its Values object holds the full flight state: endpoints,
 * current position, both owners, trajectory parameters, delay and optional plague skill. UnitSoul
 * assigns that same instance from the battle state, so the info object always reflects the live
 * flight. Ownership is read and written through targetOwner.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Units {

    using BRINOLIO.Database.EnergySkills;
    using BRINOLIO.Extensions;
    using BRINOLIO.Gameplay.Modules.Gameplay;

    public class UnitSoulInfo : SceneObjectInfo {

        public class Values : ValuesBase {

            public Vector2 sourcePosition;
            public Vector2 targetPosition;
            public Vector2 currentPosition;
            public Player unitOwner;
            public Player targetOwner;

            public PointInfo target;

            public bool needToDestroy;
            public Vector2 startVelocity;
            public float flyDuration;
            public float flyTimer;
            public float gravity;
            
            public SkillItem plagueSkillItem;

            public float delay;
            
            public Values() {

            }

            /// <summary>
            /// Copies every field; target, owners and plagueSkillItem are references, so both
            /// instances share those objects.
            /// </summary>
            public void CopyFrom(Values values) {

                this.sourcePosition = values.sourcePosition;
                this.targetPosition = values.targetPosition;
                this.currentPosition = values.currentPosition;
                this.unitOwner = values.unitOwner;
                this.targetOwner = values.targetOwner;
                this.target = values.target;
                this.needToDestroy = values.needToDestroy;
                this.startVelocity = values.startVelocity;
                this.flyDuration = values.flyDuration;
                this.flyTimer = values.flyTimer;
                this.gravity = values.gravity;
                this.delay = values.delay;
                this.plagueSkillItem = values.plagueSkillItem;

            }

        }

        public Values values;
        
        /// <summary>
        /// Reports the owner the target point had at launch, not the unit's owner.
        /// </summary>
        public override Player GetOwner() {
            return this.values.targetOwner;
        }

        public override void SetOwner(Player owner) {
            this.values.targetOwner = owner;
        }
        
    }
}
