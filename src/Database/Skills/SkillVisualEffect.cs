/*
 * Runs one skill visual through its spawn, loop and ending states, and sends it to Recycle when
 * its particles or animators finish. OnSpawn stores the dispose callback and resets the animators,
 * and Apply stamps the start tick and parents any canvas. AdvanceTick then feeds elapsed time into
 * SetProgress, which decides when the effect is dead. FadeOut moves the effect into Ending, and
 * Die fires the stored callbacks once when every animator has reported its end. DoRecycle can also
 * record the measured tick length on the source effect.
 */
using System;
using System.Collections.Generic;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Network;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using BRINOLIO.UI.Gameplay.HUD;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.Skills {

    public class SkillVisualEffect : DatabaseMonoItem<SkillVisualEffect> {

        #region VisualLocation helpers
        /// <summary>
        /// Apply uses this to pick the canvas camera and parent: the gameplay window's work camera
        /// or the HUD screen's effect camera.
        /// </summary>
        public enum EffectLocation {

            GameScene,
            HUD

        }
        /// <summary>
        /// OnSpawn and SetAlive set Spawn, and FadeOut sets Ending. For looping particles,
        /// SetProgress ends the effect only once the state is Ending.
        /// </summary>
        public enum VisualState {

            None,
            Spawn,
            Loop,
            Ending,

        }
        #endregion

        public bool dead { get; private set; }
        public VisualState state { get; private set; }
        public float zOffset;

        [Header("Base")]
        public bool playOnHero;
        public Transform root;
        public Canvas canvas;

        /// <summary>
        /// Seconds since Apply reset it to zero, advanced by AdvanceTick. FadeOut may push it
        /// forward to the particle duration.
        /// </summary>
        [NonSerialized] public float currentTime;
        [NonSerialized] public float maxDuration;

        [NonSerialized] public Player starterPlayer;
        [NonSerialized] public bool isMouseEffect;
        [NonSerialized] public bool isHudEffect;
        [NonSerialized] public int elementIndex;

        [Header("Visibility")] public PlayersFilter visibleFilter;
        [Header("Particles")] public ParticleSystemCached particlesAnimation = null;
        public bool forceLoopAnimation;
        public float delayAfterDie;

        [Header("Animation")] public List<SkillEffectAnimator> effectAnimators = new List<SkillEffectAnimator>();

        [Header("Effect location")] public EffectLocation effectLocation;

        private System.Action onDispose;

        /// <summary>
        /// These three flags make each missing-object error in UpdatePosition log only once, until
        /// a successful update clears them.
        /// </summary>
        [NonSerialized] private bool isNull = false;
        [NonSerialized] private bool hasntTransform = false;
        [NonSerialized] private bool hasntRoot = false;
        [NonSerialized] public SkillVisualEffect source;
        [NonSerialized] public Vector2 startPosition;
        /// <summary>
        /// A negative value turns off the tick-based expiry in Update.
        /// </summary>
        [NonSerialized] public float timeLimit = -1f;
        /// <summary>
        /// Negative means not yet measured. DoRecycle fills it in on the source effect.
        /// </summary>
        [NonSerialized] public long tickDuration = -1L;
        public float minDuration = -1f;
        public IModifiable owner;
        private int endedAnimatorsCount = 0;
        private Action<SkillVisualEffect> onFadeOutComplete;
        /// <summary>
        /// The currentTime captured by FadeOut. Looping particles end at endingTime plus
        /// delayAfterDie.
        /// </summary>
        private float endingTime;
        [NonSerialized] public long startTick;
        [NonSerialized] public long holderStartTick;
        /// <summary>
        /// The last time given to SetProgress or RewindTo, used to rewind the particles when
        /// unpausing.
        /// </summary>
        private float curParticlesTime;

        public void OnUnload() {
            this.owner = null;
        }

        public void UpdatePosition(Vector2 position) {

            // Unity's overloaded equality makes this true for a destroyed component, so the method
            // logs and exits instead of touching its transform.
            if (this == null) {

                if (this.isNull == false) Debug.LogError(this + " is null!", this);
                this.isNull = true;
                return;

            }

            // On the hero, the effect is pinned to its parent's local origin with identity world
            // rotation and unit scale, and the position argument is ignored.
            if (this.playOnHero == true) {

                if (this.transform == null) {

                    if (this.hasntTransform == false) Debug.LogError(this + " hasn't transform!", this);
                    this.hasntTransform = true;
                    return;

                }
                this.transform.localPosition = UnityEngine.Vector3.zero;
                this.transform.rotation = UnityEngine.Quaternion.identity;
                this.transform.localScale = UnityEngine.Vector3.one;

            } else {

                if (this.root == null) {

                    if (this.hasntRoot == false) Debug.LogError(this + " hasn't root!", this);
                    this.hasntRoot = true;
                    return;

                }

                // The z value follows y plus zOffset, so depth tracks vertical position. For
                // example, position (3, 5) with zOffset 0.1 gives (3, 5, 5.1).
                this.root.localPosition = new Vector3(position.x, position.y, position.y + this.zOffset);

            }

            // Reaching here clears all three flags, so a later failure is logged again.
            this.isNull = false;
            this.hasntTransform = false;
            this.hasntRoot = false;

        }

        public void Apply() {

            // Update and DoRecycle measure elapsed ticks from this start tick, and Battle.current
            // must exist when this runs.
            this.currentTime = 0f;
            this.startTick = Battle.current.GetTick();

            if (this.canvas != null) {

                this.canvas.renderMode = RenderMode.ScreenSpaceCamera;
                if (this.effectLocation == EffectLocation.GameScene) {

                    var window = Battle.current.GetRoot().GetWindow();
                    this.canvas.worldCamera = window.workCamera;
                    this.transform.SetParent(window.transform);

                } else {

                    var hudScreen = Battle.current.GetRoot().hudScreen;
                    this.canvas.worldCamera = hudScreen.effectCamera;
                    this.transform.SetParent(hudScreen.transform);

                }

            }

        }

        public void OnSpawn(bool autoStart, System.Action onDispose) {

            // The dispose callback is held until Die invokes and clears it, or until SetProgress
            // invokes it for an effect without particles.
            this.onDispose = onDispose;
            
            this.dead = false;
            this.state = VisualState.Spawn;
            if (autoStart == true && this.particlesAnimation != null) {

                this.particlesAnimation.Play(bySelf: true);

            }
            this.ResetAnimators();

        }

        public void ResetAnimators() {

            // Each animator gets a completion callback. When the counter, restarted at zero here,
            // reaches the animator count, CheckAnimatorsEnded calls Die.
            this.endedAnimatorsCount = 0;
            for (int i = 0; i < this.effectAnimators.Count; ++i) {

                this.effectAnimators[i].Reset(() => {

                    this.endedAnimatorsCount += 1;
                    this.CheckAnimatorsEnded();

                });

            }

        }

        public void SetAlpha(float alpha) {

            if (this.particlesAnimation != null) {

                this.particlesAnimation.SetAlpha(alpha);

            }

        }

        private bool CheckAnimatorsEnded() {

            // With no animators this always returns false, which leaves the decision to particle
            // timing. With three animators it fires only on the third reported end.
            if (this.effectAnimators.Count == 0 || this.endedAnimatorsCount != this.effectAnimators.Count) return false;

            this.Die();
            return true;

        }

        public void Die() {

            // Stopping, alpha reset and recycling happen on every call. The callbacks run only on
            // the first call since the last revival, because dead is checked after DoRecycle.
            // onFadeOutComplete runs before onDispose, and both are then cleared.
            if (this.particlesAnimation != null) {
                this.particlesAnimation.Stop(bySelf: true, immediately: true);
            }

            this.SetAlpha(1f);
            this.DoRecycle();
            if (this.dead == true) return;
            
            this.dead = true;
            if (this.onFadeOutComplete != null) {

                this.onFadeOutComplete(this);

            }

            if (this.onDispose != null) {

                this.onDispose();

            }

            this.onFadeOutComplete = null;
            this.onDispose = null;

        }

        public void FadeOut(Action<SkillVisualEffect> onFadeOutComplete = null) {
            // The callback is stored even when the effect is already dead or ending, and it
            // replaces any earlier one.
            this.onFadeOutComplete = onFadeOutComplete;
            if (this.dead == true) return;
            if (this.state == VisualState.Ending) {
                return;
            }

            this.state = VisualState.Ending;

            // If every animator has already ended, CheckAnimatorsEnded kills the effect right away
            // and nothing below runs.
            if (this.effectAnimators.Count > 0 && this.CheckAnimatorsEnded() == true) {

                return;

            }
            for (var i = 0; i < this.effectAnimators.Count; ++i) {

                this.effectAnimators[i].SetState(SkillEffectAnimator.State.End, postEffectDelay: this.delayAfterDie);

            }

            // currentTime is raised to at least the particle duration. For example, duration 2 and
            // currentTime 0.5 give an endingTime of 2, so looping particles end at 2 plus
            // delayAfterDie.
            var animationTime = (this.particlesAnimation != null ? this.particlesAnimation.duration : 0f);
            if (animationTime > this.currentTime) {
                this.currentTime = animationTime;
            }

            if (this.particlesAnimation != null) {
                this.particlesAnimation.Stop(bySelf: true);
            }
            this.endingTime = this.currentTime;
            
        }

        public void StopAll() {

            if (this.particlesAnimation != null) {

                this.particlesAnimation.Stop(bySelf: true);

            }

        }

        public void PlayDefault() {

            if (this.particlesAnimation != null) {
                this.particlesAnimation.Play();
            }

        }

        public void SetPause(bool paused) {

            for (int i = 0; i < this.effectAnimators.Count; ++i) {

                this.effectAnimators[i].SetPause(paused);

            }

            // On resume the particles are played, rewound to curParticlesTime and played again, so
            // they continue from the last recorded progress.
            if (paused == true) {

                if (this.particlesAnimation != null) this.particlesAnimation.Pause(bySelf: true);

            } else {

                if (this.particlesAnimation != null) {

                    this.particlesAnimation.Play(bySelf: true);
                    this.particlesAnimation.Rewind(this.curParticlesTime, bySelf: true, immediately: false);
                    this.particlesAnimation.Play(bySelf: true);

                }

            }
            
        }

        public void RewindTo(float time) {
            
            // particlesAnimation is used without a null check, so this needs an effect that has
            // particles.
            this.curParticlesTime = time;
            this.particlesAnimation.Play(bySelf: true);
            this.particlesAnimation.Rewind(this.curParticlesTime, bySelf: true, immediately: false);
            this.particlesAnimation.Play(bySelf: true);
            
        }

        public void DoRecycle() {
            
            // The source's tickDuration is recorded only for effects without animators, and only
            // while it is still negative. For example, start tick 100 and current tick 160 store
            // 60.
            if (Battle.current != null && this.source != null && this.source.tickDuration < 0L && this.effectAnimators.Count == 0) {
                this.source.tickDuration = Battle.current.GetTick() - this.startTick;
            }
            this.Recycle();

        }

        public void SetProgress(float curTime, float maxTime) {

            // curParticlesTime is updated even for dead effects, so a later unpause still rewinds
            // to it.
            this.curParticlesTime = curTime;
            if (this.dead == true) {
                return;
            }
            // An effect without particles is finished at once. onDispose runs before
            // onFadeOutComplete here, the reverse of Die.
            if (this.particlesAnimation == null) {
                this.dead = true;
                if (this.onDispose != null) {

                    this.onDispose();

                }
                if (this.onFadeOutComplete != null) {

                    this.onFadeOutComplete(this);

                }
                this.DoRecycle();
                return;
            }

            // Effects with animators wait here until every animator has ended, and that final
            // check calls Die.
            if (this.effectAnimators.Count > 0 && this.CheckAnimatorsEnded() == false) {

                return;

            }

            // Non-looping particles finish at duration plus delayAfterDie; for example, 1.5 and
            // 0.5 give 2 seconds. Looping particles finish only after FadeOut, at endingTime plus
            // delayAfterDie.
            if (this.particlesAnimation.loop == false) {

                if (curTime < this.particlesAnimation.duration + this.delayAfterDie) return;

            } else {

                if (this.state == VisualState.Ending) {

                    if (curTime < this.endingTime + this.delayAfterDie) return;

                } else {

                    return;

                }

            }

            // This path marks the effect dead and recycles it without invoking onDispose or
            // onFadeOutComplete.
            this.dead = true;
            this.DoRecycle();

        }

        public void AdvanceTick(float deltaTime) {

            // Animators advance first, then currentTime. A negative currentTime skips SetProgress
            // until it reaches zero.
            for (int i = 0; i < this.effectAnimators.Count; ++i) {

                this.effectAnimators[i].AdvanceTick(deltaTime);

            }

            this.currentTime += deltaTime;

            if (this.currentTime < 0f) return;
            
            this.SetProgress(this.currentTime, this.maxDuration);

        }

        public void SetAlive() {

            // Revives the effect without replaying particles or replacing the dispose callback.
            this.dead = false;
            this.state = VisualState.Spawn;
            this.ResetAnimators();

        }

        private void Update() {

            // Runs only when timeLimit is set. Battle ticks since startTick are converted to
            // seconds, and the effect is recycled once they reach timeLimit plus delayAfterDie.
            if (this.timeLimit < 0f) return;

            var battle = Battle.current;
            if (battle == null) return;

            var tick = battle.GetTick() - this.startTick;
            var time = Module.GetTimeFromTick(tick);
            if (time < this.timeLimit + this.delayAfterDie) return;

            this.dead = true;
            this.DoRecycle();

        }

    }

}
