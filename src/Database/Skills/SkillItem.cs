/*
 * Represents one placed skill in a battle. Its mutable state lives in a Values record held by the
 * current battle state at this item's index, and every property reads or writes through that
 * record. Setup resets the record and then, depending on the skill's activation condition, either
 * uses the skill at once or starts its Begin phase. Use walks the skill through Begin, Move and
 * End, then runs a final activation that decides whether the item stays active. Update advances
 * elapsed time, feeds it to the skill's items, and ends the item when they all report finished.
 * VisualEffects tracks spawned effect instances by element and source, so repeated draws reuse or
 * skip them and clean-up can target them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.Extensions;
using VisualEffect = BRINOLIO.Database.Skills.SkillVisualEffect;

namespace BRINOLIO.Database.Skills {
    [Serializable]
    public class SkillItem : BRINOLIO.Managers.Multiplayer.NetworkObject {

        [Serializable]
        public class Values : ValuesBase {
      
            public int index;
            public bool active;
            public float currentTime;
            public float effectsTime;
            public float lastTime;
            public float customCounter;
            public Vector2 position;
            public bool used;
            public MovingState movingState;

            public SkillInfo skill;
            public Player owner;
            public float cooldown;

            /// <summary>
            /// Assigns fields one by one, so any field added to Values must be added here as well.
            /// </summary>
            public void CopyFrom(Values values) {

                this.index = values.index;
                this.active = values.active;
                this.currentTime = values.currentTime;
                this.effectsTime = values.effectsTime;
                this.lastTime = values.lastTime;
                this.customCounter = values.customCounter;
                this.position = values.position;
                this.used = values.used;
                this.movingState = values.movingState;

                this.skill = values.skill;
                this.owner = values.owner;
                this.cooldown = values.cooldown;

            }

        }

        public class VisualEffects {

            public class Item {

                public bool active;
                [NonSerialized]
                public SkillInfoElementBase element;
                [NonSerialized]
                public VisualEffect source;
                public Vector2 position;
                [NonSerialized]
                private VisualEffect instance;
                private bool disposable;

                /// <summary>
                /// This form takes the scene object's position at creation time and starts the
                /// effect at once.
                /// </summary>
                public Item(bool disposable, SkillInfoElementBase element, VisualEffect visualEffectSource, ISceneObject sceneObject, bool autoStart) : this(disposable, element, visualEffectSource, sceneObject.GetPosition(), null, autoStart) {}

                /// <summary>
                /// Setup spawns the instance before the item is marked active.
                /// </summary>
                public Item(bool disposable, SkillInfoElementBase element, VisualEffect visualEffectSource, Vector2 position, Player owner, bool autoStart) {

                    this.element = element;
                    this.source = visualEffectSource;
                    this.position = position;
                    this.disposable = disposable;

                    this.Setup(autoStart);

                    this.active = true;

                }

                /// <summary>
                /// This owner-only form places the effect at the origin with no element and does
                /// not auto-start it.
                /// </summary>
                public Item(bool disposable, Player owner, VisualEffect visualEffectSource) : this(disposable, null, visualEffectSource, Vector2.zero, owner, false) {

                }

                /// <summary>
                /// Positions are kept in gameplay units and scaled only for the instance. Without
                /// an element, the current battle supplies the scale.
                /// </summary>
                public void UpdatePosition(Vector2 position) {
                    this.position = position;
                    if (this.instance != null) {
                        var scale = (this.element != null ? this.element.GetBattle().GetRoot().GetGameplayScale() : Battle.current.GetRoot().GetGameplayScale());
                        this.instance.UpdatePosition(this.position * scale);
                    }
                }

                public void Dispose(bool disposeAnyway) {

                    // Non-disposable items survive ordinary clean-ups and are removed only when
                    // disposeAnyway is set.
                    if (disposeAnyway == false && this.disposable == false) return;

                    if (this.instance != null) this.instance.Die();

                    this.active = false;

                }

                public void ClearPool() {

                    if (this.source == null) return;
                    this.source.RecycleAll();

                }

                /// <summary>
                /// Unlike Dispose, Stop ignores the disposable flag and acts only on a live, active
                /// instance.
                /// </summary>
                public void Stop() {

                    if (this.instance == null) return;
                    if (this.active == false) return;
                    
                    this.instance.Die();
                    this.active = false;

                }

                public void Setup(bool autoStart) {

                    if (this.source == null) return;

                    // The pool is created before spawning, and the instance is zeroed before
                    // UpdatePosition applies the scaled position.
                    this.source.CreatePool();
                    this.instance = this.source.Spawn();
                    this.instance.transform.position = Vector3.zero;
                    this.UpdatePosition(this.position);
                    this.instance.Apply();
                    this.instance.OnSpawn(autoStart, () => { });

                }

                public void SetProgress(float curTime, float maxTime) {

                    this.instance.SetProgress(curTime, maxTime);

                }

            }

            public List<Item> items = new List<Item>();

            public void AddToDraw(bool disposable, Player owner, VisualEffect visualEffectSource) {

                this.items.Add(new Item(disposable, owner, visualEffectSource));

            }

            public void AddToDraw(bool disposable, 
                                  SkillInfoElementBase element, 
                                  VisualEffect visualEffectSource, 
                                  Vector2 position) {

                // A position-based draw reuses the first active item with the same element and
                // source and only moves it. Repeated calls therefore update one effect instead of
                // spawning more.
                var item = this.items.FirstOrDefault(item => {
                    return (item.active == true &&
                            item.element == element &&
                            item.source == visualEffectSource);
                });
                if (item != null) {

                    item.UpdatePosition(position);

                } else {

                    // New position-based items do not auto-start.
                    this.items.Add(new Item(disposable, element, visualEffectSource, position, null, false));

                }

            }

            public void AddToDraw(bool disposable, 
                                  SkillInfoElementBase element, 
                                  VisualEffect visualEffectSource, 
                                  ISceneObject sceneObject) {

                // A scene-object draw is skipped when any item, active or not, already has the
                // same element, source and exact position. Otherwise it spawns and auto-starts a
                // new item.
                var anyItem = this.items.Any(item => {
                    return (item.element == element && 
                            item.source == visualEffectSource &&
                            item.position == sceneObject.GetPosition());
                });
                if (anyItem == true) {

                    return;

                }

                this.items.Add(new Item(disposable, element, visualEffectSource, sceneObject, true));

            }

            public void Clean(SkillInfoElementBase element, VisualEffect visualEffectSource) {
                this.Clean(element, visualEffectSource, null);
            }

            public void Clean(SkillInfoElementBase element, VisualEffect visualEffectSource, ISceneObject sceneObject, bool disposeAnyway) {

                foreach (var item in this.items) {

                    if (item.element == element && item.source == visualEffectSource) {
                        if (sceneObject == null || item.position == sceneObject.GetPosition()) {
                            item.Dispose(disposeAnyway);
                        }
                    }

                }

                // After the matches are disposed, every inactive item is dropped, including
                // unrelated ones stopped earlier.
                this.items.RemoveAll(item => {
                    return !item.active;
                });

            }

            /// <summary>
            /// Only matching items at the scene object's position are targeted; a null scene object
            /// targets every matching item regardless of position.
            /// </summary>
            public void Clean(SkillInfoElementBase element, VisualEffect visualEffectSource, ISceneObject sceneObject) {

                this.Clean(element, visualEffectSource, sceneObject, false);

            }

            /// <summary>
            /// A non-forced clean disposes only disposable items and keeps the rest. A forced clean
            /// also recycles each source's pool and empties the list.
            /// </summary>
            public void Clean(bool forced) {

                foreach (var item in this.items) {
                    item.Dispose(false);
                    if (forced == true) item.ClearPool();
                }

                if (forced == false) {
                    this.items.RemoveAll(item => {
                        return !item.active;
                    });
                } else {
                    this.items.Clear();
                }

            }

            public void SetProgress(float curTime, float maxTime) {
                var count = this.items.Count;
                for (int i = 0; i < count; ++i) {
                    this.items[i].SetProgress(curTime, maxTime);
                }
            }

            /// <summary>
            /// A forced finalize stops every active instance regardless of the disposable flag,
            /// then recycles the pools and empties the list.
            /// </summary>
            public void OnFinalize(bool forced) {
                if (forced == false) {
                    this.Clean(forced);
                } else {
                    
                    foreach (var item in this.items) {
                        item.Stop();
                        item.ClearPool();
                    }
                    this.items.Clear();
                    
                }
            }

        }

        public enum MovingState : byte {

            None,
            Begin,
            Move,
            End

        }

        /// <summary>
        /// Not part of serialized data; it holds only the instances spawned through this object.
        /// </summary>
        [NonSerialized]
        public VisualEffects visualEffects = new VisualEffects();
        public readonly int index;

        /// <summary>
        /// The current battle state must already hold a skill entry at this index, since values is
        /// resolved through it.
        /// </summary>
        public SkillItem(int index) {

            this.index = index;
            this.values.index = index;

        }

        /// <summary>
        /// Looked up on every access, so the properties reflect whatever state the current battle
        /// holds at that moment.
        /// </summary>
        public Values values => Battle.current.currentState.skills.Get(this.index).values;

        public bool active { get => this.values.active; set => this.values.active = value; }
        public float currentTime { get => this.values.currentTime; set => this.values.currentTime = value; }
        public float effectsTime { get => this.values.effectsTime; set => this.values.effectsTime = value; }
        public float lastTime { get => this.values.lastTime; set => this.values.lastTime = value; }
        public float customCounter { get => this.values.customCounter; set => this.values.customCounter = value; }
        public Vector2 position { get => this.values.position; set => this.values.position = value; }
        public bool used { get => this.values.used; set => this.values.used = value; }
        public MovingState movingState { get => this.values.movingState; set => this.values.movingState = value; }
        public SkillInfo skill { get => this.values.skill; set => this.values.skill = value; }
        public Player owner { get => this.values.owner; set => this.values.owner = value; }
        public float cooldown { get => this.values.cooldown; set => this.values.cooldown = value; }
        public int cardCost => this.skill.cardCost;

        private Battle battle => Battle.current;

        public void Setup(Player owner, SkillInfo skill) {
            
            this.owner = owner;
            this.skill = skill;

        }

        /// <summary>
        /// Clears timing, usage and movement left from any earlier use of this slot before acting.
        /// </summary>
        public void Setup(Player owner, SkillInfo skill, Vector2 position) {
            
            this.Setup(owner, skill);

            this.position = position;

            this.currentTime = 0f;
            this.effectsTime = 0f;
            this.lastTime = 0f;
            this.active = true;
            this.customCounter = 0f;
            this.used = false;
            this.movingState = MovingState.None;

            // A world-point skill keeps its running cooldown here, while other kinds restart
            // counting from 0.
            if (this.skill.activateCondition != SkillInfo.ActivateCondition.OnClickWithWorldPoint) {
                this.cooldown = 0f;
            }

            // OnClick uses the skill at once. OnClickWithWorldPoint only enters Begin and
            // activates, leaving Move and ClearMove to later calls. Always does nothing here and
            // waits for UpdateCooldown.
            if (this.skill.activateCondition == SkillInfo.ActivateCondition.OnClick) {
                this.Use(this.position);
            } else {
                if (this.skill.activateCondition == SkillInfo.ActivateCondition.OnClickWithWorldPoint) {
                    this.movingState = MovingState.Begin;
                    this.skill.Activate(battle, this);
                }
            }

            // Sets playOnHero on the skill's hero effect before drawing it as disposable.
            if (skill.onUseHeroEffects != null) {
                skill.onUseHeroEffects.playOnHero = true;
                this.DrawVisualEffect(true, owner, skill.onUseHeroEffects);
            }

        }

        public void DrawVisualEffect(bool disposable, SkillInfoElementBase element, VisualEffect visualEffect, ISceneObject sceneObject) {

            if (visualEffect == null) return;
            // Effects are drawn only when the local player's relation to this item's owner passes
            // the effect's visibleFilter.
            if (battle.players.CompareMyRelations(battle.players.me, this.owner, visualEffect.visibleFilter) == false) return;
            this.visualEffects.AddToDraw(disposable, element, visualEffect, sceneObject);

        }

        public void DestroyVisualEffect(SkillInfoElementBase element, VisualEffect visualEffect, ISceneObject sceneObject) {

            if (visualEffect == null) return;
            this.visualEffects.Clean(element, visualEffect, sceneObject);

        }

        public void DrawVisualEffect(bool disposable, SkillInfoElementBase element, VisualEffect visualEffect, Vector2 position) {

            if (visualEffect == null) return;
            if (battle.players.CompareMyRelations(battle.players.me, this.owner, visualEffect.visibleFilter) == false) return;
            this.visualEffects.AddToDraw(disposable, element, visualEffect, position);

        }

        public void DrawVisualEffect(bool disposable, Player owner, VisualEffect visualEffect) {

            if (visualEffect == null) return;
            // The visibility check uses this item's owner, not the owner argument, which is only
            // passed on to the draw.
            if (battle.players.CompareMyRelations(battle.players.me, this.owner, visualEffect.visibleFilter) == false) return;
            this.visualEffects.AddToDraw(disposable, owner, visualEffect);

        }

        public void DestroyVisualEffect(SkillInfoElementBase element, VisualEffect visualEffect, bool disposeAnyway) {

            if (visualEffect == null) return;
            this.visualEffects.Clean(element, visualEffect, null, disposeAnyway);

        }

        public void DestroyVisualEffect(SkillInfoElementBase element, VisualEffect visualEffect) {

            this.DestroyVisualEffect(element, visualEffect, false);

        }

        /// <summary>
        /// Each Move call activates the skill again in the Move state, where timeouts run with
        /// progress 1.
        /// </summary>
        public void Move(Vector2 position) {

            this.position = position;
            this.movingState = MovingState.Move;
            this.skill.Activate(battle, this);

        }

        /// <summary>
        /// End is activated before clean-up. The state then returns to None, so later activations
        /// use OnActivate and stored progress.
        /// </summary>
        public void ClearMove() {

            this.movingState = MovingState.End;
            this.skill.Activate(battle, this);
            this.visualEffects.Clean(false);
            this.movingState = MovingState.None;

        }

        public MovingState GetMovingState() {
            return this.movingState;
        }

        public bool IsActive() {
            return this.active;
        }

        /// <summary>
        /// Runs the whole Begin, Move, End sequence at once, then one more activation in the None
        /// state. If no item reports activation, the item is deactivated and its cooldown restarts,
        /// except for Always skills.
        /// </summary>
        public void Use(Vector2 position) {

            this.movingState = MovingState.Begin;
            this.skill.Activate(battle, this);
            this.Move(position);
            this.ClearMove();
            this.used = true;

            BRINOLIO.Managers.AudioManager.Play(this.skill.sfxOnUse);
            if (this.skill.Activate(battle, this) == false) {
                if (this.skill.activateCondition != SkillInfo.ActivateCondition.Always) {
                    this.cooldown = 0f;
                }
                this.active = false;
            } 

            // World-point skills restart the cooldown on every use, whatever the activation
            // result.
            if (this.skill.activateCondition == SkillInfo.ActivateCondition.OnClickWithWorldPoint) {
                this.cooldown = 0f;
            }
            
        }

        /// <summary>
        /// Setting currentTime to the longest timeout makes the next Update exceed every
        /// non-negative timeout. With times 2 and 5 it becomes 5, and after a 0.02 tick, 5.02 ends
        /// both items. The skill must have at least one item, because Max throws on an empty
        /// sequence.
        /// </summary>
        public void Break() {

            this.currentTime = this.skill.items.Max(x => x.timeout.time);

        }

        /// <summary>
        /// Cooldown counts up from 0, so 3 seconds into a 12-second cooldown gives 0.25 and the
        /// reverted value 0.75.
        /// </summary>
        public float GetCooldownProgress() {

            return this.cooldown / this.skill.cooldown;

        }

        public float GetCooldownProgressReverted() {

            return 1f - this.GetCooldownProgress();

        }

        /// <summary>
        /// An Always skill triggers itself once its cooldown is reached and it has not yet been
        /// used. The cooldown keeps growing past the limit.
        /// </summary>
        public void UpdateCooldown(float deltaTime) {
            
            this.cooldown += deltaTime;

            if (this.cooldown < this.skill.cooldown) return;
            
            if (this.used == false && this.skill.activateCondition == SkillInfo.ActivateCondition.Always) {
                this.Use(Vector2.zero);
            }

        }

        public void Update(float deltaTime) {

            if (this.used == false) return;

            // Effect time runs whenever the skill has been used, even after the item goes
            // inactive, so effects keep animating against the skill's longest timeout.
            this.effectsTime += deltaTime;

            this.visualEffects.SetProgress(this.effectsTime, this.skill.GetTime());

            if (this.IsActive() == false) return;

            // lastTime keeps the previous currentTime so TimeValidator and timeout progress can
            // see which boundary this tick crossed.
            this.lastTime = this.currentTime;

            this.currentTime += deltaTime;

            // When all items finish, only disposable effects are cleaned up. Non-disposable ones
            // stay until a forced or disposeAnyway clean, such as RemoveVisualEffects.
            if (this.skill.UpdateValues(this.currentTime, battle, this) == true) {
                this.visualEffects.OnFinalize(false);
                this.active = false;
            }

        }

        public void RemoveVisualEffects() {

            if (this.visualEffects == null) return;
            this.visualEffects.OnFinalize(true);

        }

    }
}
