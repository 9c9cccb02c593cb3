/*
 * Simulates one soul flying from a unit's position to a target point along a parabola. Flight data
 * sits in a BattleState soul's Values, which is also handed to a pooled UnitSoulInfo, so the
 * battle state, the info object and this soul all share one instance. Init either relinks an
 * existing state or spawns a new one and computes duration, gravity and start velocity.
 * AdvanceTick waits out any delay, cancels the flight if a non-graveyard target changed owner, and
 * advances the timer. On arrival it bumps the target's base value when the graveyard accepts the
 * soul. Destroy recycles the soul and its info and clears the state link.
 */
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Units {
    public class UnitSoul : PoolItem {
        public UnitSoulInfo.Values values { get; private set; }

        private BattleState.Souls.Soul _soulState;

        public BattleState.Souls.Soul soulState {
            get => this._soulState;
            set {
                this._soulState = value;
                // A null state leaves values null, which makes needToDestroy report true.
                this.values = this._soulState?.values;

                // Keeps the info object pointing at the same Values, so changes made here show up
                // through the info object.
                if (this.info != null) {
                    this.info.values = this.values;
                }
            }
        }

        private UnitSoulInfo info;

        public PointInfo target {
            get => this.values.target;
            private set => this.values.target = value;
        }

        public Vector2 sourcePosition {
            get => this.values.sourcePosition;
            private set => this.values.sourcePosition = value;
        }

        public Vector2 targetPosition {
            get => this.values.targetPosition;
            private set => this.values.targetPosition = value;
        }

        public Vector2 currentPosition {
            get => this.values.currentPosition;
            private set => this.values.currentPosition = value;
        }

        public Player unitOwner {
            get => this.values.unitOwner;
            private set => this.values.unitOwner = value;
        }

        public Player targetOwner {
            get => this.values.targetOwner;
            private set => this.values.targetOwner = value;
        }

        public bool needToDestroy {
            // A soul with no values counts as finished, so one that was destroyed and unlinked is
            // skipped by AdvanceTick.
            get => this.values == null || this.values.needToDestroy;
            private set => this.values.needToDestroy = value;
        }

        public Vector2 startVelocity {
            get => this.values.startVelocity;
            private set => this.values.startVelocity = value;
        }

        public float flyDuration {
            get => this.values.flyDuration;
            private set => this.values.flyDuration = value;
        }

        public float flyTimer {
            get => this.values.flyTimer;
            private set => this.values.flyTimer = value;
        }

        public float gravity {
            get => this.values.gravity;
            private set => this.values.gravity = value;
        }

        public float delay {
            get => this.values.delay;
            private set => this.values.delay = value;
        }

        public SkillItem plagueSkillItem {
            get => this.values.plagueSkillItem;
            private set => this.values.plagueSkillItem = value;
        }

        /// <summary>
        /// Restore path: info is spawned before soulState is set, so the setter can link the
        /// restored Values into it.
        /// </summary>
        public void Init(Module module, BattleState.Souls.Soul state) {
            this.info = PoolItem.Spawn<UnitSoulInfo>(Battle.current.parameters.pool.souls);
            this.soulState = state;
        }
        
        public void Init(Module module, Player unitOwner, Vector2 unitPosition, PointInfo targetPoint, Vector2 targetOffset = new Vector2(), SkillItem plague = null, float delay = -1f) {
            this.info = PoolItem.Spawn<UnitSoulInfo>(Battle.current.parameters.pool.souls);
            this.soulState = Battle.current.currentState.souls.Spawn();
            this.info.values = this.values;

            this.needToDestroy = false;
            // The owner at launch is stored so AdvanceTick can spot a later change of ownership.
            this.targetOwner = targetPoint.GetOwner();

            this.unitOwner = unitOwner;
            this.target = targetPoint;
            this.sourcePosition = unitPosition;
            this.targetPosition = this.target.GetPosition() + targetOffset;

            this.flyTimer = 0f;
            this.plagueSkillItem = plague;

            var delta = this.targetPosition - this.sourcePosition;
            var deltaLength = delta.magnitude;
            // Flight time is distance divided by speed. Example: a distance of 10 at flyVelocity 5
            // gives flyDuration 2.
            this.flyDuration = deltaLength / Battle.current.parameters.souls.flyVelocity;

            // Gravity is g = 2·jumpHeight/T². With the start velocity below, the arc rises gT²/8 =
            // jumpHeight/4 above the straight line at mid-flight. Example: jumpHeight 4 and T 2
            // give g 2, and the peak is 1 above the line at t 1.
            this.gravity = 2f * Battle.current.parameters.souls.jumpHeight / (flyDuration * flyDuration);
            // Adds an upward component g·T/2 to the straight-line velocity. Gravity cancels it
            // exactly at t = T, so the soul lands on targetPosition.
            this.startVelocity = (delta / this.flyDuration) + new Vector2(0, this.gravity) * this.flyDuration / 2f;

            // The default of -1 means no wait; AdvanceTick counts down only positive values.
            this.delay = delay;
        }

        /// <summary>
        /// viewSource is not used; the method only refreshes currentPosition.
        /// </summary>
        public void SetupVisual(UnitSoulView viewSource) {
            
            this.UpdatePosition();
            
        }

        private void UpdatePosition() {
            
            if (this.soulState == null) return;

            var from = this.values.sourcePosition;
            var t = this.flyTimer;
            // Standard projectile motion: x is linear in t and y loses g·t²/2. The start velocity
            // is read through info.values, which the soulState setter points at the same Values.
            var x = from.x + this.info.values.startVelocity.x * t;
            var y = from.y + this.info.values.startVelocity.y * t - this.gravity * t * t / 2f;

            this.currentPosition = new Vector2(x, y);
            
        }
        
        /// <summary>
        /// With removeState false, the soul's entry stays in the battle state's collection.
        /// soulState is cleared last, after both recycles.
        /// </summary>
        public void Destroy(bool removeState = true) {
            
            Pool.Recycle(this.info);
            Pool.Recycle(this);
            
            if (removeState == true) Battle.current.currentState.souls.Remove(this.soulState);
            
            this.soulState = null;
            
        }
        
        public void AdvanceTick(float deltaTime) {

            if (this.needToDestroy == true) return;

            // The tick that uses up the delay does not move the soul. Example: delay 0.3 with 0.2
            // ticks gives 0.1, then -0.1, and flight starts on the third tick.
            if (this.delay > 0f) {
                this.delay -= deltaTime;
                return;
            }

            // Graveyard targets keep the flight going even when their owner has changed; any other
            // target that changes hands cancels it.
            if (this.target.baseModule.type != PointInfo.Type.Graveyard && this.target.GetOwner() != this.targetOwner) {
                this.needToDestroy = true;
                return;
            }
            
            this.flyTimer += deltaTime;
            if (this.flyTimer >= this.flyDuration) {
                // Clamping makes the last UpdatePosition land exactly on targetPosition.
                this.flyTimer = this.flyDuration;
                this.needToDestroy = true;
                // The base value grows by one only when the graveyard module accepts the soul.
                if (target.graveyardModule.OnSoulCame() == true) {
                    target.baseModule.value += 1;
                }
            }
            
            this.UpdatePosition();
            
        }

    }
}
