/*
 * Drives a three-phase Start, Loop, End effect by counting a timer down in AdvanceTick and writing
 * the current phase into the animator's integer "state" parameter. SetState only moves forward:
 * callers push phases, and ticks advance the timed ones. A negative duration parks the effect in
 * its phase until SetState is called with a later one. When the End phase runs out, the callback
 * given to Reset is raised once.
 */
using System;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    [Serializable]
    public class SkillEffectAnimator {
        /// <summary>
        /// Phases are ordered so SetState can compare them numerically, and None at -1 sits below
        /// every phase.
        /// </summary>
        public enum State {
            None = -1, Start, Loop, End
        }

        public Animator animator;

        public float start = 1f;
        public float loop = -1f;
        public float end = 1f;

        private float timer;
        private bool inLoop;
        private bool isComplete;
        private Action onEffectEnded;

        /// <summary>
        /// The setter writes the phase to the animator as an int and caches the parameter hash on
        /// the first set. With no animator, only the field changes.
        /// </summary>
        private State _state = State.None;
        private int stateNameHash = -1;
        public State state {
            get => this._state;
            private set {
                this._state = value;

                if (this.stateNameHash < 0) {
                    this.stateNameHash = Animator.StringToHash("state");
                }

                if (this.animator != null) {
                    this.animator.SetInteger(this.stateNameHash, (int) value);
                }
            }
        }

        public void Reset(System.Action onEnded = null) {

            this.onEffectEnded = onEnded;
            this.state = State.None;

        }

        public void AdvanceTick(float deltaTime) {

            if (this.state == State.None) return;
            // A phase with a negative duration stays until SetState moves past it, because ticking
            // stops here.
            if (this.inLoop == true) return;
            if (this.isComplete == true) return;

            this.timer -= deltaTime;
            if (this.timer > 0f) return;

            switch (this.state) {

                case State.Start:
                    this.SetState(State.Loop);
                    break;

                case State.Loop:
                    this.SetState(State.End);
                    break;

                // The callback is cleared after it is invoked, so later ticks on a completed End
                // do not raise it again.
                case State.End:
                    this.isComplete = true;
                    if (this.onEffectEnded != null) {
                        this.onEffectEnded();
                        this.onEffectEnded = null;
                    }
                    break;

            }

        }

        public void SetPause(bool paused) {
            if (this.animator == null) return;
            this.animator.speed = (paused == true ? 0f : 1f);
        }

        public void SetState(State state, float postEffectDelay = 0f) {

            // A request for Loop from None becomes Start when a start duration exists, so with
            // start=1 the effect plays one second of Start before Loop.
            if (this.state == State.None && state == State.Loop && this.start > 0f) {
                state = State.Start;
            }

            // Backward or repeated requests are ignored. For example, asking for Loop after End
            // keeps End.
            if (this.state >= state) return;

            this.state = state;
            this.isComplete = false;

            switch (state) {

                case State.Start:
                    this.timer = this.start;
                    this.inLoop = (this.start < 0f);
                    break;
                
                case State.Loop:
                    this.timer = this.loop;
                    this.inLoop = (this.loop < 0f);
                    break;
                
                case State.End:
                    this.timer = this.end;
                    this.inLoop = (this.end < 0f);
                    break;
                
            }

            // Only timed phases get the extra delay. A parked phase keeps its negative timer so it
            // stays parked.
            if (this.inLoop == false) this.timer += postEffectDelay;

        }

    }
}
