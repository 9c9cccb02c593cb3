using ME;
using UnityEngine;
using UnityEngine.Extensions;
using BRINOLIO.Database;

using System;
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene.Animations;
using BRINOLIO.Gameplay.Scene.Components;
using PointInfo = BRINOLIO.Gameplay.Modules.Gameplay.PointInfo;

namespace BRINOLIO.Gameplay.Scene {
    /// <summary>
    /// Class that represents point (castle or barrack) view.
    /// </summary>
    public class PointView : Database.DatabaseMonoItem<PointView>, IEventCompleted {

        /// <summary>
        /// This support data class for container when we have many level types (almost all time used for MapPoints).
        /// </summary>
        [Serializable]
        public class MapTypeItem {

            /// <summary>
            /// Map type.
            /// </summary>
            public Database.Map.MapType mapType;

            /// <summary>
            /// Container objects you can use it.
            /// </summary>
            public GameObject[] containers;

            /// <summary>
            /// Sets map type visibility.
            /// </summary>
            /// <param name="mapType"></param>
            public void SetType(Database.Map.MapType mapType) {
                // Containers show only for the matching map type; every other item hides its
                // containers, so one call per item leaves one set visible.
                if (this.mapType == mapType) {
                    for (int i = 0; i < this.containers.Length; ++i) this.containers[i].SetActive(true);
                } else {
                    for (int i = 0; i < this.containers.Length; ++i) this.containers[i].SetActive(false);
                }
            }

        } // MapTypeItem

        /// <summary>
        /// This support data class for particles colors.
        /// </summary>
        [Serializable]
        public class ColorItem {

            /// <summary>
            /// Color type.
            /// </summary>
            public RaceInfo.PlayerColor color;

            /// <summary>
            /// Color data convention.
            /// </summary>
            [Serializable]
            public class Item {

                /// <summary>
                /// Container.
                /// </summary>
                public SpriteRenderer spriteRenderer;

                /// <summary>
                /// Sprite in color.
                /// </summary>
                public Sprite sprite;

                /// <summary>
                /// Apply this convention color.
                /// </summary>
                public void ApplyColor() {

                    // Items without a renderer are skipped, so a missing reference in the
                    // inspector costs nothing here.
                    if (this.spriteRenderer != null) {

                        this.spriteRenderer.sprite = this.sprite;

                    }

                }

            }

            /// <summary>
            /// Container items.
            /// </summary>
            public Item[] items;

            /// <summary>
            /// Apply color.
            /// </summary>
            /// <param name="color">Color you have to apply.</param>
            public void ApplyColor(RaceInfo.PlayerColor color) {

                // Only the item whose colour matches swaps its sprites; items for other colours
                // are left as they are.
                if (this.color == color) {

                    var items = this.items;
                    foreach (var item in items) {

                        item.ApplyColor();

                    }

                }

            }

        } // ColorItem

        /// <summary>
        /// Fire support data class.
        /// </summary>
        [Serializable]
        public class FireItem {

            /// <summary>
            /// List of fire holder.
            /// </summary>
            public PointFireHolder[] fireHolders;

            /// <summary>
            /// While fire play flag.
            /// </summary>
            public bool isPlaying { get; private set; }

            /// <summary>
            /// Play fire.
            /// </summary>
            public void Play() {

                // Guard makes Play idempotent, so PlayFire can be called every tick without
                // restarting the fire holders.
                if (this.isPlaying == true) return;

                var items = this.fireHolders;
                foreach (var item in items) {

                    item.Play();

                }

                this.isPlaying = true;

            }

            /// <summary>
            /// Stop fire.
            /// </summary>
            public void Stop() {

                // Guard makes Stop idempotent, matching Play, so repeated StopFire calls do
                // nothing.
                if (this.isPlaying == false) return;

                var items = this.fireHolders;
                foreach (var item in items) {

                    item.Stop();

                }

                this.isPlaying = false;

            }

        } // FireItem

        /// <summary>
        /// Animator parameter name.
        /// </summary>
        public const string DESPAWN = "Despawn";

        /// <summary>
        /// Animator parameter name.
        /// </summary>
        public const string SPAWN = "Spawn";

        /// <summary>
        /// Animator parameter name.
        /// </summary>
        public const string LEVEL = "Level";

        /// <summary>
        /// Animator parameter name.
        /// </summary>
        public const string LEVEL_SET = "Set Level {0}";

        /// <summary>
        /// Animator parameter name.
        /// </summary>
        public const string COLOR = "Color";

        /// <summary>
        /// Animator parameter name.
        /// </summary>
        public const string COLOR_CHANGED = "ColorChanged";

        /// <summary>
        /// Animator parameter name.
        /// </summary>
        public const string ATTACK = "Attack";

        /// <summary>
        /// Animator parameter name.
        /// </summary>
        public const string TOWER_ATTACK = "TowerAttack";

        /// <summary>
        /// Animator parameter name.
        /// </summary>
        public const string SELECTED = "Selected";

        /// <summary>
        /// Trigger fired alongside the SELECTED bool when selection turns on.
        /// </summary>
        public const string SELECTED_TRIGGER = "SelectedTrigger";

        /// <summary>
        /// Source view.
        /// </summary>
        public PointView sourceView;

        /// <summary>
        /// Different map types.
        /// </summary>
        public MapTypeItem[] mapTypeItems;

        /// <summary>
        /// Different colors.
        /// </summary>
        public ColorItem[] colorItems;

        /// <summary>
        /// When set, CleanUpColors keeps every colour item.
        /// </summary>
        public bool ignoreColorItemsClean;

        /// <summary>
        /// Fire25 source.
        /// </summary>
        public FireItem fire25;

        /// <summary>
        /// Fire50 source.
        /// </summary>
        public FireItem fire50;

        /// <summary>
        /// Fire75 source.
        /// </summary>
        public FireItem fire75;

        /// <summary>
        /// Fire100 source.
        /// </summary>
        public FireItem fire100;
            
        /// <summary>
        /// DespawnEffectsContainer representation
        /// </summary>
        public DespawnEffectsContainer despawnEffectsContainer;
        
        /// <summary>
        /// Halo reference.
        /// </summary>
        public Halo halo;

        /// <summary>
        /// Glow reference.
        /// </summary>
        public PointGlow glow;

        /// <summary>
        /// Assigned gameObjects per level.
        /// </summary>
        public GameObject[] levelGameObjects;

        /// <summary>
        /// Particle systems for simulation of local game objects when reaching next level.
        /// </summary>
        public ParticleSystem[] particlesToWorldspaceSimulation;

        /// <summary>
        /// Graveyard progress reference.
        /// </summary>
        public GraveyardProgressView graveyardProgress;

        /// <summary>
        /// Animator.
        /// </summary>
        public Animator animator;

        /// <summary>
        /// Catch particles source.
        /// </summary>
        public ParticleSystemCached catchParticles;

        /// <summary>
        /// Particles instance.
        /// </summary>
        private ParticleSystemCached catchParticlesInstance;

        /// <summary>
        /// Surrender effect is optional: it is only spawned when both the source and the holder are
        /// set.
        /// </summary>
        public ParticleSystemCached surrenderParticles;
        private ParticleSystemCached surrenderParticlesInstance;
        public GameObject surrenderHolder;

        public SpriteRenderer bottomSource;
        /// <summary>
        /// Bottoms taken from the bottomSource pool; Unload recycles them and clears this list.
        /// </summary>
        private readonly List<SpriteRenderer> currentBottomsList = new List<SpriteRenderer>();

        public BuildingInfo buildingInfo;

        /// <summary>
        /// Current despawn callback.
        /// </summary>
        private System.Action despawnCallback;

        /// <summary>
        /// Current spawn callback.
        /// </summary>
        private System.Action spawnCallback;

        /// <summary>
        /// Current on clamped callback.
        /// </summary>
        private System.Action onClampedEvent;

        /// <summary>
        /// Last owner reference.
        /// </summary>
        private Player lastOwner;

        /// <summary>
        /// Current color.
        /// </summary>
        private RaceInfo.PlayerColor viewColor;

        /// <summary>
        /// Target color.
        /// </summary>
        private RaceInfo.PlayerColor targetColor;

        /// <summary>
        /// This flag is when we waiting for animation to change color of view.
        /// </summary>
        private bool isColorChanging;

        /// <summary>
        /// Point type reference.
        /// </summary>
        public PointInfo.Type type { get; private set; }

        /// <summary>
        /// Is despawning flag.
        /// </summary>
        public bool isDespawning { get; private set; }

        /// <summary>
        /// Is spawning flag.
        /// </summary>
        public bool isSpawning { get; private set; }

        /// <summary>
        /// Point level.
        /// </summary>
        public int level;

        /// <summary>
        /// While set, SetOwner skips the capture particles; Init clears it after its own SetOwner
        /// call.
        /// </summary>
        public bool fastRestart;


        /// <summary>
        /// Clean up color items which are not used by players of the given race.
        /// </summary>
        /// <param name="raceInfo">Source race.</param>
        /// <param name="players">Players.</param>
        public void CleanUpColors(RaceInfo raceInfo, Player[] players) {

            // Colour items for colours no player of this race uses are nulled, so later ApplyColor
            // loops must skip null entries.
            if (this.ignoreColorItemsClean == true) return;

            // Indices of colour items still in use; the pooled list must be released at the end of
            // the method.
            var used = ListPool<int>.Get();
            for (int i = 0; i < players.Length; ++i) {

                var playerColor = players[i].info.color;
                var ntmp = players[ i].race;
                if (ntmp == raceInfo) {

                    for (int j = 0; j < this.colorItems.Length; ++j) {

                        if (this.colorItems[j].color == playerColor) {

                            used.Add(j);
                            // Only the first item with a matching colour is kept per player; a
                            // later duplicate with the same colour is nulled.
                            break;

                        }

                    }

                }

            }

            for (int j = 0; j < this.colorItems.Length; ++j) {

                if (used.Contains(j) == false) {

                    this.colorItems[j] = null;

                }

            }

            ListPool<int>.Release(used);

        }

        /// <summary>
        /// Initialize the view.
        /// </summary>
        /// <param name="mapInfo">Source map info.</param>
        /// <param name="level">Point level.</param>
        /// <param name="owner">Current owner.</param>
        /// <param name="info">BuildingInfo.</param>
        public void Init(MapBaseInfo mapInfo, int level, Player owner, BuildingInfo info, bool immediately) {

            // Animator is re-enabled first because SetLevel and SetOwner below drive it.
            this.animator.enabled = true;

            WeakReferenceInfo.Register(this);

            // Level is set before SetOwner so the glow in the owner callback reads the new level.
            this.SetLevel(level, immediately);
            if (this.mapTypeItems != null) {

                for (int i = 0; i < this.mapTypeItems.Length; ++i) this.mapTypeItems[i].SetType(mapInfo.preferences.mapType);
            }

            // Instances from a previous Init are recycled before new ones spawn, so
            // re-initialising a pooled view does not leak particles.
            if (this.catchParticlesInstance != null) this.catchParticlesInstance.Recycle();
            if (this.surrenderParticlesInstance != null) this.surrenderParticlesInstance.Recycle();
            this.catchParticlesInstance = this.catchParticles.Spawn();
            this.catchParticlesInstance.SetParent(this);
            this.catchParticlesInstance.SetTransformAs(this.catchParticles);

            if (this.surrenderParticles != null && this.surrenderHolder != null) {
                this.surrenderParticlesInstance = this.surrenderParticles.Spawn();
                this.surrenderParticlesInstance.SetParent(this.surrenderHolder.gameObject.transform);
                this.surrenderParticlesInstance.transform.localPosition = Vector3.zero;
                this.surrenderParticlesInstance.SetTransformAs(this.surrenderParticles);
                // Surrender particles start stopped; UpdateSurrender plays them once
                // SetSurrender(true) arrives.
                this.surrenderParticlesInstance.Stop(true);
            }

            this.buildingInfo = info;
            // buildingInfo must be assigned before SetOwner, which reads its type to decide on
            // capture particles.
            this.SetOwner(owner, immediately);
            this.fastRestart = false;

        }

        /// <summary>
        /// Resets to default.
        /// </summary>
        public override void ResetToDefault() {

            this.spawnCallback = null;
            this.despawnCallback = null;
            this.onClampedEvent = null;
            this.isSpawning = false;
            this.isDespawning = false;

        }

        /// <summary>
        /// Play fire.
        /// </summary>
        /// <param name="percent">Damage percent.</param>
        public void PlayFire(float percent) {

            // percent is the remaining share (1 = undamaged): above 0.8 no fire, each 0.2 step
            // lower adds one more fire, below 0.2 all four burn. Example: 0.5 plays fire25 and
            // fire50.
            if (percent > 0.8f) {

                this.fire25.Stop();
                this.fire50.Stop();
                this.fire75.Stop();
                this.fire100.Stop();

            } else if (percent >= 0.6f) {

                this.fire25.Play();
                this.fire50.Stop();
                this.fire75.Stop();
                this.fire100.Stop();

            } else if (percent >= 0.4f) {

                this.fire25.Play();
                this.fire50.Play();
                this.fire75.Stop();
                this.fire100.Stop();

            } else if (percent >= 0.2f) {

                this.fire25.Play();
                this.fire50.Play();
                this.fire75.Play();
                this.fire100.Stop();

            } else {

                this.fire25.Play();
                this.fire50.Play();
                this.fire75.Play();
                this.fire100.Play();

            }

        }

        /// <summary>
        /// Stops the fire.
        /// </summary>
        public void StopFire() {

            this.fire25.Stop();
            this.fire50.Stop();
            this.fire75.Stop();
            this.fire100.Stop();

        }

        /// <summary>
        /// Makes sure to change simulation of all required particle systems to Worldspace.
        /// </summary>
        public void SetParticlesToWorldspace() {

            // Array is optional; null means no systems to switch.
            if (this.particlesToWorldspaceSimulation == null) return;
            
            for (int i = 0; i < this.particlesToWorldspaceSimulation.Length; i++) {
                ParticleSystem.MainModule main = this.particlesToWorldspaceSimulation[i].main;
                main.simulationSpace = ParticleSystemSimulationSpace.World;
            }
        }

        /// <summary>
        /// Process attack command.
        /// </summary>
        public void OnAttack() {

            if (this.animator == null) return;
            this.animator.SetTrigger(ATTACK);

        }

        /// <summary>
        /// Despawn the view.
        /// </summary>
        /// <param name="despawnCallback">OnDespawn callback.</param>
        public new void Despawn(System.Action despawnCallback) {

            if (this.animator == null) return;

            this.despawnCallback = despawnCallback;
            // Trigger is fired only once per despawn; a second call while despawning just replaces
            // the callback.
            if (this.isDespawning == false) this.animator.SetTrigger(DESPAWN);
            this.isSpawning = false;
            this.isDespawning = true;

        }

        /// <summary>
        /// Spawn the view.
        /// </summary>
        /// <param name="spawnCallback">OnSpawn callback.</param>
        public void Spawn(Action spawnCallback) {

            // With no animator the callback is never stored, so it will never be called.
            if (this.animator == null) return;

            this.spawnCallback = spawnCallback;
            this.isDespawning = false;
            this.isSpawning = true;
            this.animator.SetTrigger(SPAWN);

        }

        /// <summary>
        /// Call when action completed and view could be changed.
        /// </summary>
        public void OnActionCompletedEvent() {

            // Caves never update their colour after an action.
            if (this.buildingInfo.parameters.type == PointInfo.Type.Cave) return;

            this.CheckColor(false);

        }

        /// <summary>
        /// Tower attack event.
        /// </summary>
        public void OnTowerAttack(Vector2 position, Vector2 target) {

            if (this.animator == null) return;
            this.animator.SetTrigger(TOWER_ATTACK);

        }

        /// <summary>
        /// Set selected state for caves.
        /// Important: call then isSpawning false!
        /// </summary>
        /// <param name="state"></param>
        public void SetSelectedState(bool state) {
            
            if (this.animator == null) return;

            // Trigger is fired only on selection; deselection clears just the bool.
            if (state == true) {

                this.animator.SetTrigger(SELECTED_TRIGGER);
                
            }

            this.animator.SetBool(SELECTED, state);

        }

        /// <summary>
        /// Set owner.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="immediately"></param>
        public void SetOwner(Player owner, bool immediately = false) {

            if (this.animator == null) return;

            var status = Battle.current.status;

            // Capture particles play when the local player becomes the owner, or always for
            // Smithy, KingOfTheHill and Domination points.
            var isChangedOwner = lastOwner != owner && owner == Battle.current.players.me;
            
            this.lastOwner = owner;
            var type = this.buildingInfo == null ? PointInfo.Type.None : this.buildingInfo.parameters.type;
            var isBattleProgress = type == PointInfo.Type.Smithy ||
                                   type == PointInfo.Type.KingOfTheHill ||
                                   type == PointInfo.Type.Domination;
            
            if (!this.fastRestart) {
                if (isChangedOwner || isBattleProgress) {
                    // No capture particles before the battle starts, so the initial owner
                    // assignment stays quiet.
                    if (status != Battle.Status.WaitingForGameStart) {
                        this.catchParticlesInstance.startColor = owner.GetBackgroundColor();

                        this.catchParticlesInstance.Play(true);
                    }
                }
            }
            
            // Colour and glow changes are deferred into this action; without immediately it runs
            // only when the animation reports the point as clamped.
            var fn = new System.Action(() => {

                this.ChangeColor(owner.info.color);

                if (this.glow != null) {

                    this.glow.SetLevel(this.level);

                    // Glow state 0 is only touched when the owner is local; it shows if the
                    // owner's glow filter accepts this point.
                    if (lastOwner != null &&
                        lastOwner.isLocal == true) {

                        if (lastOwner.glowFilter != null && lastOwner.glowFilter.TestPoint(this.buildingInfo, lastOwner, Battle.current.players.me) == true) {

                            this.glow.AddState(0, Color.white);

                        } else {
                            
                            this.glow.RemoveState(0);

                        }

                    }
                }

            });

            // Set before the deferred action so CheckColor compares against targetColor while the
            // change is pending.
            this.isColorChanging = true;

            if (immediately == true) {
                
                fn();
                // For an immediate change the colour event is raised directly instead of waiting
                // for the animation.
                this.OnColorChangedEvent(owner.info.color);

            } else {

                this.onClampedEvent = fn;

            }

        }

        /// <summary>
        /// Change color of the view.
        /// </summary>
        /// <param name="color">Color type.</param>
        public void ChangeColor(RaceInfo.PlayerColor color) {

            // Repeated requests for the same colour do not retrigger the animation.
            if (this.targetColor == color) return;

            this.targetColor = color;
            this.isColorChanging = true;
            // Colour is passed shifted by one. Example: colour value 0 becomes animator integer 1.
            this.animator.SetInteger(COLOR, (byte)color + 1);
            this.animator.SetTrigger(COLOR_CHANGED);


        }

        /// <summary>
        /// OnDespawn event.
        /// </summary>
        internal void OnDespawnEvent() {

            if (this.despawnCallback != null) this.despawnCallback();
            this.despawnCallback = null;

            this.isDespawning = false;

        }

        /// <summary>
        /// OnSpawn event.
        /// </summary>
        internal void OnSpawnEvent() {

            if (this.spawnCallback != null) this.spawnCallback();
            this.spawnCallback = null;
            this.isSpawning = false;

        }

        /// <summary>
        /// Check for color to change.
        /// </summary>
        internal void CheckColor(bool ignoreClampCheck = true) {

            // A pending clamp action owns the colour change, so the per-tick check backs off until
            // it has run.
            if (this.onClampedEvent != null) {
                if (ignoreClampCheck == true) return;
            }
            // Colour is left unchanged while the view is despawning.
            if (this.isDespawning == true) return;

            // Called after an action completes: re-apply the owner colour without comparing to the
            // current colour.
            if (ignoreClampCheck == false) {

                this.ChangeColor(this.lastOwner.info.color);

                return;

            }

            // While a change is in flight the target counts as current, so the same colour is not
            // requested twice.
            var color = (this.isColorChanging == true ? this.targetColor : this.viewColor);
            if (color == this.lastOwner.info.color) return;

            this.ChangeColor(this.lastOwner.info.color);

        }

        /// <summary>
        /// OnColorChanged event.
        /// </summary>
        /// <param name="color">Color type.</param>
        internal void OnColorChangedEvent(RaceInfo.PlayerColor color) {

            // Only an event for the latest target ends the change; an event for an older colour
            // leaves the flag set.
            if (color == this.targetColor) this.isColorChanging = false;

            if (this.lastOwner != null) {

                if (this.lastOwner.info != null) {

                    this.viewColor = this.lastOwner.info.color;

                }

            }

            var items = this.colorItems;
            foreach (var item in items) {

                // Entries nulled by CleanUpColors are skipped.
                if (item != null) item.ApplyColor(this.viewColor);

            }

        }

        /// <summary>
        /// Point has been clamped event.
        /// </summary>
        internal void OnClampedEvent() {

            if (this.onClampedEvent != null) {

                this.onClampedEvent();
                // Cleared after running so a later clamp event does not repeat the owner change.
                this.onClampedEvent = null;

            }

        }

        /// <summary>
        /// Change level of view.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="immediately">if true => immediately animate, if false => in animation OnEnd call State Changed.</param>
        public bool SetLevel(int level, bool immediately = false) {

            if (this.animator == null) return false;

            this.level = level;

            if (immediately == true) {
                // Immediate mode jumps the animator with a per-level trigger. Example: level 2
                // fires "Set Level 2".
                this.animator.SetTrigger(string.Format(LEVEL_SET, level));
            }

            var oldLevel = this.animator.GetInteger(LEVEL);
            this.animator.SetInteger(LEVEL, level);

            // True when the animator level actually changed.
            return (oldLevel != level);

        }

        public void SetCustomAnimation(string name, int value) {
            if (this.animator == null) {
                return;
            }
            this.animator.SetInteger(name, value);

        }

        public void SetCustomBoolValue(string name, bool value) {
            if (this.animator == null) {
                return;
            }
            this.animator.SetBool(name, value);
        }

        /// <summary>
        /// Update bottoms.
        /// </summary>
        /// <param name="info">BuildingInfo.</param>
        /// <param name="index">Bottom index.</param>
        /// <param name="color">Bottom color.</param>
        public void UpdateBottom(BuildingInfo info, int index, Color color) {

            // Pool of bottom sprites is prepared with 5 instances under this transform.
            this.bottomSource.CreatePool(5, this.transform);
            info.parameters.ApplyBottom(this.bottomSource, this.currentBottomsList, index, color);

        }

        [ContextMenu("Unload")]
        public void Unload() {

            for (int i = 0, cnt = this.currentBottomsList.Count; i < cnt; ++i) {

                this.currentBottomsList[i].Recycle();

            }

            this.currentBottomsList.Clear();
            this.bottomSource.ClearPool();
            if (this.catchParticlesInstance != null) this.catchParticlesInstance.Recycle();
            this.catchParticlesInstance = null;
            if (this.surrenderParticlesInstance != null) {
                this.surrenderParticlesInstance.Recycle();
                this.surrenderParticlesInstance = null;
            }

            this.despawnCallback = null;
            this.spawnCallback = null;
            this.onClampedEvent = null;

        }

        /// <summary>
        /// UpdateTick.
        /// </summary>
        /// <param name="deltaTime">Deltatime</param>
        /// <param name="pointVisualComponent"></param>
        public void UpdateTick(float deltaTime, Components.PointVisualComponent pointVisualComponent) {

            if (this.halo != null) this.halo.Update(deltaTime, pointVisualComponent);
            if (this.glow != null) this.glow.Update(deltaTime, pointVisualComponent);

            // check for color to change
            this.CheckColor(true);

            this.UpdateSurrender();

        }

        /// <summary>
        /// Does nothing ticks
        /// </summary>
        /// <param name="deltaTime">Deltatime</param>
        public void AdvanceTick(float deltaTime) {

            
        }

        /// <summary>
        /// Starts despawn effect
        /// </summary>
        public void StartDespawnEffect() {
            if (despawnEffectsContainer == null) {
                return;
            }

            // Only effect holders listing the current level play.
            for (int i = 0, count = despawnEffectsContainer.despawnEffectHolders.Length; i < count; i++) {
                DespawnEffectHolder effectHolder = despawnEffectsContainer.despawnEffectHolders[i];
                if (!effectHolder.levels.Contains(this.level)) {
                    continue;
                }
                
                effectHolder.Play();
            }
            
        }

        public void SetGraveProgress(float progress, float readyProgress) {

            if (this.graveyardProgress == null) return;
            this.graveyardProgress.SetGraveProgress(progress, readyProgress);

        }

        /// <summary>
        /// Requested surrender state; UpdateSurrender applies it on the next tick.
        /// </summary>
        private bool surrenderValue = false;
        private bool currentSurrenderValue = false;
        public void SetSurrender(bool value) {

            surrenderValue = value;

        }

        private void UpdateSurrender() {
            // Particles are touched only when the requested state differs from the applied one.
            if (this.surrenderValue == this.currentSurrenderValue) return;

            // Without surrender particles the request stays pending and is applied once they
            // exist.
            if (this.surrenderParticlesInstance == null || this.surrenderHolder == null) return;

            if (this.surrenderValue == true) {
                this.surrenderParticlesInstance.Play(true);
            } else {
                this.surrenderParticlesInstance.Stop(true);
            }

            this.currentSurrenderValue = this.surrenderValue;

        }

    }
}
