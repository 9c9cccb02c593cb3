/*
 * Keeps the simulation data for one skill visual effect in Values and manages the spawned
 * SkillVisualEffect view separately. The view is created lazily: spawnEffect starts true, and the
 * first Update calls RestoreEffect. The instant option instead spawns during construction.
 * AdvanceTick adds to currentDuration, runs a deferred fadeout, applies a queued position refresh,
 * and derives isDead from the view. When isDead first becomes true, it removes the Values from the
 * module's holder list. Die and Fadeout end the effect; Fadeout is held back until the source's
 * minDuration has passed. A holder rebuilt from stored Values respawns its view through the same
 * lazy path.
 */
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.Managers;
using BRINOLIO.Database.Skills;
using BRINOLIO.Extensions;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.VisualEffects {
    using UnityEngine.Extensions;
    
    public class VisualEffectHolder {

        public class Values : ValuesBase {

            public int id;
            public long creationTick;
            public int ownerId;
            public SkillVisualEffect effectSource;
            public Vector2 startPosition;
            public Vector2 position;
            public bool isDead;
            public bool isDeactivated;
            public bool awaitFadeout;
            public SkillDataElement skillDataElement;
            public float maxDuration;
            public Player player;
            public float currentDuration;

            public Values() {
            }

            public void CopyFrom(Values values) {
                this.id = values.id;
                this.creationTick = values.creationTick;
                this.ownerId = values.ownerId;
                this.effectSource = values.effectSource;
                this.startPosition = values.startPosition;
                this.position = values.position;
                this.isDead = values.isDead;
                this.isDeactivated = values.isDeactivated;
                this.skillDataElement = values.skillDataElement;
                this.maxDuration = values.maxDuration;
                this.currentDuration = values.currentDuration;
                this.player = values.player;
                this.awaitFadeout = values.awaitFadeout;
            }
            
        }

        public readonly Values values;

        /// <summary>
        /// Set by RefreshPosition and consumed by AdvanceTick, which pushes position to the view
        /// only outside restoring.
        /// </summary>
        public bool needInUpdatePosition;
        // in some case we don't need to spawn effect, just keep data for safe-sync
        private bool spawnEffect = true;
        public readonly VisualEffectsModule visualEffectsModule;
        /// <summary>
        /// Update clears this. While it is true, AdvanceTick stops after the fadeout check and
        /// skips the position and death checks.
        /// </summary>
        public bool awaitForUpdate;
        
        public VisualEffectHolder(VisualEffectsModule module, int id, IVisualEffectOwner owner, Vector2 position, SkillVisualEffect source, SkillDataElement skillDataElement, float maxDuration = -1f, bool instant = false) {

            this.visualEffectsModule = module;
            
            this.values = new Values();
            this.id = id;
            this.player = owner.player;
            this.ownerId = owner.effectOwnerId;
            this.startPosition = position;
            this.position = position;
            this.startTick = Battle.current.GetTick();
            this.effectSource = source;
            this.skillDataElement = skillDataElement;
            this.maxDuration = maxDuration;
            this.currentDuration = 0f;

            // spawnEffect is cleared before RestoreEffect, so Update will not try to spawn again
            // even if RestoreEffect marks the effect dead.
            if (instant == true) {
                this.spawnEffect = false;
                this.RestoreEffect();
            }

            // Only holders with no skillDataElement are registered in the module's holder list.
            if (skillDataElement == null) {
                module.values.holderValues.Add(this.values);
            }

        }

        /// <summary>
        /// Shares the stored Values. spawnEffect stays true, so the first Update recreates the
        /// view.
        /// </summary>
        public VisualEffectHolder(VisualEffectsModule module, Values values) {
            this.visualEffectsModule = module;
            this.values = values;
        }

        public int id {
            get => this.values.id;
            private set => this.values.id = value;
        }

        public long startTick {
            get => this.values.creationTick;
            private set => this.values.creationTick = value;
        }

        public int ownerId {
            get => this.values.ownerId;
            private set => this.values.ownerId = value;
        }

        public bool isDeactivated {
            get => this.values.isDeactivated;
            set => this.values.isDeactivated = value;
        }

        public SkillVisualEffect effectSource {
            get => this.values.effectSource;
            private set => this.values.effectSource = value;
        }

        public Vector2 startPosition {
            get => this.values.startPosition;
            private set => this.values.startPosition = value;
        }

        public float maxDuration {
            get => this.values.maxDuration;
            private set => this.values.maxDuration = value;
        }

        public float currentDuration {
            get => this.values.currentDuration;
            private set => this.values.currentDuration = value;
        }

        public Player player {
            get => this.values.player;
            private set => this.values.player = value;
        }

        public bool awaitFadeout {
            get => this.values.awaitFadeout;
            private set => this.values.awaitFadeout = value;
        }

        public Vector2 position {
            get => this.values.position;
            set {
                this.values.position = value;
                // A position change is forwarded only to a view that exists and is not dead.
                if (this.effect != null && this.effect.dead == false) {
                    this.effect.UpdatePosition(value);
                }
            }
        }

        public bool isDead {
            get => this.values.isDead;
            private set {
                // Deactivation is sticky: setting dead also deactivates, but setting isDead false
                // never reactivates.
                this.isDeactivated = this.isDeactivated || value;
                this.values.isDead = value;
            }
        }

        private SkillVisualEffect _effect;

        public SkillVisualEffect effect {
            get => this._effect;
            set {
                // Assigning a view cancels any pending lazy spawn.
                if (value != null) this.spawnEffect = false;
                this._effect = value;
            }
        }

        public SkillDataElement skillDataElement {
            get => this.values.skillDataElement;
            private set => this.values.skillDataElement = value;
        }

        public void RestoreEffect() {

            // Expires without spawning when deactivated, or when a positive tickDuration has
            // elapsed. Example: startTick 100, tickDuration 50 and current tick 160 give 60 ≥ 50,
            // so the effect is dead.
            if (this.isDeactivated == true || (this.effectSource.tickDuration > 0L && Battle.current.GetTick() - this.startTick >= this.effectSource.tickDuration)) {
                this.isDead = true;
                return;
            }

            if (this.effect != null) return;

            this.effect = this.effectSource.Spawn(this.position);
            
            // The object is kept inactive while it is configured and is activated only after Apply
            // and holderStartTick are set.
            this.effect.gameObject.SetActive(false);
            this.effect.gameObject.transform.localPosition = this.position;
            this.effect.source = effectSource;
            this.effect.startPosition = this.startPosition;
            this.effect.timeLimit = this.maxDuration;
            this.effect.starterPlayer = this.player;
            this.effect.UpdatePosition(this.position);
            this.effect.SetAlive();
            this.effect.Apply();
            this.effect.holderStartTick = this.startTick;
            this.effect.gameObject.SetActive(true);
            
        }

        public void Init(Values values) {
            
            // Copies into the existing Values, so any other holder of that instance sees the new
            // data.
            this.values.CopyFrom(values);
            
        }

        public void Update(float deltaTime) {
            
            if (this.spawnEffect == true) {
                this.RestoreEffect();
                this.spawnEffect = false;
            }
            
            this.awaitForUpdate = false;
            
            if (this.effect == null) return;
            
            this.effect.AdvanceTick(deltaTime);
            
        }

        public void AdvanceTick(float deltaTime) {

            // effect.dead is compared against this constant true.
            const bool isDeadNew = true;
            
            this.currentDuration += deltaTime;
            
            // A fadeout deferred by Fadeout fires on the first tick where currentDuration has
            // reached minDuration.
            if (this.awaitFadeout == true && this.effectSource.minDuration <= this.currentDuration) {
                this.Fadeout();
            }
            
            if (this.awaitForUpdate == true) {
                return;
            }
            
            if (Battle.current.isRestoring == false && this.effect != null) {
                if (this.needInUpdatePosition == true) {
                    this.effect.UpdatePosition(this.position);
                    this.needInUpdatePosition = false;
                }
            }

            // Death is not judged before the view has been spawned; a null effect would otherwise
            // count as dead.
            if (this.spawnEffect == true) return;

            // The effect counts as dead if the view is missing, its gameObject is gone or
            // inactive, or the view reports dead.
            var isDeadCKa = (this.effect == null || this.effect.gameObject == null || !this.effect.gameObject.activeSelf || this.effect.dead == isDeadNew);
            // On the transition to dead, the Values is removed from the module list both by
            // reference and by matching id.
            if (isDeadCKa != this.isDead) {
                if (isDeadCKa == true) {
                    this.visualEffectsModule.values.holderValues.Remove(this.values);
                    this.visualEffectsModule.values.holderValues.RemoveAll(x => x.id == this.id);
                }
            }

            this.isDead = isDeadCKa;

        }

        public void Die() {
            
            this.isDead = true;
            this.isDeactivated = true;
            // Clearing spawnEffect stops a later Update from creating a view for an effect that is
            // already dead.
            this.spawnEffect = false;

            if (this.effect == null) return;
            
            this.effect.Die();
            
        }

        public void Fadeout() {
            
            // Example: minDuration 1.0 and currentDuration 0.4 set awaitFadeout and return;
            // AdvanceTick calls again once currentDuration reaches 1.0.
            if (this.effectSource != null && this.effectSource.minDuration > 0f && this.effectSource.minDuration > this.currentDuration) {

                this.awaitFadeout = true;
                return;
                
            }

            this.awaitFadeout = false;
            
            this.spawnEffect = false;
            this.isDeactivated = true;

            // With no view to fade, the effect is marked dead at once.
            if (this.effect == null) {
                this.isDead = true;
                return;
            }
            
            this.effect.FadeOut();
            
        }

        public void RefreshPosition() {

            this.needInUpdatePosition = true;

        }

        public void SetPause(bool pause) {

            if (this.effect == null) return;
            // Dead effects ignore pause changes.
            if (this.isDead == true) return;

            this.effect.SetPause(pause);

        }

    }

}
