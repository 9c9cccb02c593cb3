/*
 * Tracks every running skill visual effect in a battle as a VisualEffectHolder and drives those
 * holders through tick, frame and pause calls. Holders sit in two lists. Those started by an
 * on-proc skill element are kept apart and RestoreState never rebuilds them. All others are
 * dropped by RestoreState and rebuilt from the battle state's holder values. The holder and owner
 * id counters live in that battle state and are reached through values. After RestoreState, the
 * next Update puts the detached scene effects back on the rebuilt holders before any holder is
 * updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.Skills;
using UnityEngine;
using UnityEngine.Extensions;
using VisualEffectHolderValues = BRINOLIO.Gameplay.Modules.VisualEffects.VisualEffectHolder.Values;

namespace BRINOLIO.Gameplay.Modules.VisualEffects
{
    public class VisualEffectsModule : ModuleBase
    {
        /// <summary>
        /// Per-battle data kept inside the battle state: the next holder id, the next owner id and
        /// the saved data of each holder.
        /// </summary>
        public class Values : BRINOLIO.Extensions.ValuesBase
        {
            public int lastHolderId;
            public int lastEffectOwnerId;
            public List<VisualEffectHolderValues> holderValues = new List<VisualEffectHolderValues>();

            /// <summary>
            /// Makes a deep copy: each holder entry gets a fresh VisualEffectHolderValues filled by
            /// its own CopyFrom, so later changes to the source list or its entries don't reach
            /// this copy, and the new list replaces the old one whole.
            /// </summary>
            public void CopyFrom(VisualEffectsModule.Values values)
            {
                lastHolderId = values.lastHolderId;
                lastEffectOwnerId = values.lastEffectOwnerId;
                var holderValuesCopy = new List<VisualEffectHolderValues>(values.holderValues.Count);
                for (int i = 0; i < values.holderValues.Count; i++)
                {
                    var oldHolderValues = values.holderValues[i];
                    var copyHolderValues = new VisualEffectHolderValues();
                    copyHolderValues.CopyFrom(oldHolderValues);
                    holderValuesCopy.Add(copyHolderValues);
                }

                holderValues = holderValuesCopy;
            }
        }

        /// <summary>
        /// Not cached: every read goes to Battle.current's current state, so replacing that state
        /// changes which counters and holder list this module uses.
        /// </summary>
        public Values values
        {
            get { return Battle.current.currentState.visualEffects.values; }
        }

        public int lastHolderId
        {
            get { return values.lastHolderId; }
            private set { values.lastHolderId = value; }
        }

        public int lastEffectOwnerId
        {
            get { return values.lastEffectOwnerId; }
            private set { values.lastEffectOwnerId = value; }
        }

        /// <summary>
        /// Holders that RestoreState discards and rebuilds, looked up by owner id.
        /// </summary>
        private readonly List<VisualEffectHolder> visualEffectHolders = new List<VisualEffectHolder>();
        /// <summary>
        /// Holders of on-proc skill elements, matched by skill element and player instead of owner
        /// id and kept as they are through RestoreState.
        /// </summary>
        private readonly List<VisualEffectHolder> nonRestorebleHolders = new List<VisualEffectHolder>();

        /// <summary>
        /// Set by RestoreState and used up once by the next Update; effectsToRestore holds scene
        /// effects taken off the discarded holders until they are matched to rebuilt ones.
        /// </summary>
        private bool restoreEffects;
        private readonly List<SkillVisualEffect> effectsToRestore = new List<SkillVisualEffect>();

        public VisualEffectsModule(Battle battle, UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root)
        {
        }

        public VisualEffectHolder StartVisualEffect(Player owner, SkillVisualEffect source, Vector2 position = default(Vector2), float maxDuration = -1f, bool instant = false)
        {
            var ownerDummy = new VisualEffectOwnerDummy(owner);
            return StartVisualEffect(ownerDummy, source, position, maxDuration, instant);
        }

        public VisualEffectHolder StartVisualEffect(IVisualEffectOwner owner, SkillVisualEffect source, Vector2 position = default(Vector2), float maxDuration = -1f, bool instant = false)
        {
            SkillDataElement skillDataElement = null;
            var skillElement = owner as SkillElement;
            // On-proc skill elements are identified by their data element, so they get no owner
            // id. Any other owner with a negative id takes the current counter value and the
            // counter moves on: with lastEffectOwnerId at 4, the owner gets 4 and the counter
            // becomes 5. An owner that already has an id keeps it on later calls.
            if (skillElement != null && skillElement.element.activationControl == SkillDataElement.ControlType.OnProc)
                skillDataElement = skillElement.element;
            else if (owner.effectOwnerId < 0)
                owner.effectOwnerId = lastEffectOwnerId++;

            // Holder ids use the same post-increment, so each holder started here gets a distinct
            // id as long as the counter isn't reset.
            VisualEffectHolder effect = new VisualEffectHolder(this, lastHolderId++, owner, position, source, skillDataElement, maxDuration, instant);

            // The list is chosen from the holder's own skillDataElement, and that choice decides
            // whether RestoreState will drop the holder.
            var list = effect.skillDataElement != null ? nonRestorebleHolders : visualEffectHolders;
            list.Add(effect);
            return effect;
        }

        /// <summary>
        /// Returns one holder per position, in the order of positions; an empty position list gives
        /// an empty result.
        /// </summary>
        public List<VisualEffectHolder> StartVisualEffects(IVisualEffectOwner owner, List<Vector2> positions, SkillVisualEffect source, float maxDuration = -1f, bool instant = false)
        {
            var list = new List<VisualEffectHolder>(positions.Count);
            for (var i = 0; i < positions.Count; i++)
            {
                list.Add(StartVisualEffect(owner, source, positions[i], maxDuration, instant));
            }

            return list;
        }

        public void StopVisualEffects(IVisualEffectOwner owner, Func<VisualEffectHolder, bool> predicate = null)
        {
            // GetHolders returns a new list, so the fade-outs walk a snapshot and not the live
            // holder lists.
            var effects = GetHolders(owner, predicate);
            for (var i = 0; i < effects.Count; i++)
            {
                var effect = effects[i];
                effect.Fadeout();
            }
        }

        public void StopVisualEffect(IVisualEffectOwner owner, Vector2 position, Func<VisualEffectHolder, bool> predicate = null)
        {
            // A holder matches when it lies within one unit of the position, as squared distance
            // at most 1: a holder at (10,10) matches (10.6,10.8), since 0.36+0.64=1, but not
            // (11,11). The caller's predicate is applied after this filter.
            IEnumerable<VisualEffectHolder> allEffects = GetHolders(owner, x => (position - x.position).sqrMagnitude <= 1);
            if (predicate != null)
                allEffects = allEffects.Where(predicate);
            var effects = allEffects.ToList();

            for (var i = 0; i < effects.Count; i++)
            {
                var effect = effects[i];
                effect.Fadeout();
            }
        }

        public void StopVisualEffect(VisualEffectHolder holder)
        {
            holder.Fadeout();
        }

        public void StopVisualEffects(List<VisualEffectHolder> holders)
        {
            for (var i = 0; i < holders.Count; i++)
            {
                var effect = holders[i];
                StopVisualEffect(effect);
            }
        }

        /// <summary>
        /// Ticks restorable holders first, then on-proc ones, then the base module.
        /// </summary>
        public override void AdvanceTick(float deltaTime)
        {
            for (var i = 0; i < visualEffectHolders.Count; i++)
            {
                var holder = visualEffectHolders[i];
                holder.AdvanceTick(deltaTime);
            }

            for (var i = 0; i < nonRestorebleHolders.Count; i++)
            {
                var holder = nonRestorebleHolders[i];
                holder.AdvanceTick(deltaTime);
            }

            base.AdvanceTick(deltaTime);
        }

        private void RestoreEffects()
        {
            // The flag makes this run only once after each RestoreState call.
            if (!restoreEffects)
                return;

            restoreEffects = false;
            for (var i = 0; i < visualEffectHolders.Count; i++)
            {
                var holder = visualEffectHolders[i];
                // Skips holders that are dead, deactivated or already have a scene effect, so only
                // holders left bare by RestoreState get one back.
                if (holder.isDead || holder.effect != null || holder.isDeactivated)
                    continue;

                // An effect matches when it is still alive and has the same source, start tick,
                // start position and starting player as the rebuilt holder. The first match wins
                // and is removed from the pending list, so it can't be handed to a second holder.
                var effect = effectsToRestore.FirstOrDefault(x =>
                    !x.dead
                    && x.source == holder.effectSource
                    && x.holderStartTick == holder.startTick
                    && x.startPosition == holder.startPosition
                    && x.starterPlayer == holder.player);

                if (effect == null)
                    continue;

                holder.effect = effect;
                effectsToRestore.Remove(effect);
            }

            // NOTE: this could occur if we restore effects from the server state containing effects that are absent on the client
            for (var i = 0; i < effectsToRestore.Count; i++)
            {
                // Effects with no matching holder are faded out with no callback, then dropped
                // from the pending list.
                effectsToRestore[i].FadeOut(null);
            }

            effectsToRestore.Clear();

            // Purges dead entries from the saved values and from both holder lists, the same
            // cleanup Update does after updating holders.
            values.holderValues.RemoveAll(x => x.isDead == true);

            visualEffectHolders.RemoveAll(x => x.isDead == true);
            nonRestorebleHolders.RemoveAll(x => x.isDead == true);
        }

        public override void Update(float deltaTime)
        {
            // Reattachment comes first, so rebuilt holders have their effects back before their
            // own Update runs.
            RestoreEffects();

            for (var i = 0; i < visualEffectHolders.Count; i++)
            {
                var holder = visualEffectHolders[i];
                holder.Update(deltaTime);
            }

            for (int i = 0; i < nonRestorebleHolders.Count; i++)
            {
                var holder = nonRestorebleHolders[i];
                holder.Update(deltaTime);
            }


            // NOTE: values based list used only to store special holders information
            values.holderValues.RemoveAll(x => x.isDead == true);

            // Dead holders are removed only after both loops, so no list shrinks while it is being
            // walked by index.
            visualEffectHolders.RemoveAll(x => x.isDead == true);
            nonRestorebleHolders.RemoveAll(x => x.isDead == true);

            base.Update(deltaTime);
        }

        public override void SetPause(bool paused)
        {
            for (var i = 0; i < visualEffectHolders.Count; i++)
                visualEffectHolders[i].SetPause(paused);

            for (int i = 0; i < nonRestorebleHolders.Count; i++)
                nonRestorebleHolders[i].SetPause(paused);

            base.SetPause(paused);
        }

        /// <summary>
        /// Searches only restorable holders, so an id held by an on-proc holder, or an unknown id,
        /// gives null.
        /// </summary>
        public VisualEffectHolder GetHolderById(int holderId)
        {
            return visualEffectHolders.FirstOrDefault(x => x.id == holderId);
        }

        public List<VisualEffectHolder> GetHolders(IVisualEffectOwner owner, Func<VisualEffectHolder, bool> predicate = null)
        {
            SkillDataElement skillDataElement = null;
            var skillElement = owner as SkillElement;
            // Uses the same on-proc test as StartVisualEffect, so a holder is found the way it was
            // filed: on-proc owners by skill element and player among the kept holders, other
            // owners by owner id among the restorable ones.
            if (skillElement != null && skillElement.element.activationControl == SkillDataElement.ControlType.OnProc)
                skillDataElement = skillElement.element;

            IEnumerable<VisualEffectHolder> holders = null;
            if (skillDataElement == null)
                holders = visualEffectHolders.Where(x => owner.effectOwnerId == x.ownerId);
            else
                holders = nonRestorebleHolders.Where(x => x.skillDataElement == skillDataElement && x.player == owner.player);

            if (predicate != null)
                holders = holders.Where(predicate);
            // The result is a list, so callers get a collection that later changes to the holder
            // lists don't affect.
            return holders.ToList();
        }

        public void SetEffectPosition(IVisualEffectOwner owner, Vector2 position)
        {
            // Moves every restorable holder of this owner; on-proc holders are not moved.
            for (int i = 0; i < visualEffectHolders.Count; i++)
            {
                var holder = visualEffectHolders[i];
                if (holder.ownerId != owner.effectOwnerId)
                    continue;
                holder.position = position;
            }
        }

        public void RestoreState(BattleState.VisualEffects visualEffects)
        {
            // The flag puts off reattachment until the next Update.
            restoreEffects = true;
            effectsToRestore.Clear();
            // Scene effects are detached from the old holders and kept aside, so they can be
            // handed to the rebuilt holders instead of being recreated.
            for (var i = 0; i < visualEffectHolders.Count; i++)
            {
                var holder = visualEffectHolders[i];
                if (holder.effect == null)
                    continue;
                effectsToRestore.Add(holder.effect);
                holder.effect = null;
            }

            // Only restorable holders are rebuilt; on-proc holders stay as they are.
            visualEffectHolders.Clear();

            // Dead entries are purged from the incoming state first, so no holder is rebuilt for
            // them.
            visualEffects.values.holderValues.RemoveAll(x => x.isDead == true);

            for (int i = 0; i < visualEffects.values.holderValues.Count; i++)
            {
                var effect = new VisualEffectHolder(this, visualEffects.values.holderValues[i]);
                effect.awaitForUpdate = true;
                visualEffectHolders.Add(effect);
            }
        }

        public override void OnRestart()
        {
            Clear();
            base.OnRestart();
        }

        public override void OnUnload(Action callback)
        {
            // Uses a set so each source's pool is cleared once even when several effects share a
            // source. Sources from both holder lists and from still-pending effects are included.
            var clearedEffects = new HashSet<SkillVisualEffect>();
            for (var i = 0; i < visualEffectHolders.Count; i++)
            {
                var effect = visualEffectHolders[i].effect;
                if (effect == null)
                    continue;
                clearedEffects.Add(effect.source);
            }

            for (var i = 0; i < nonRestorebleHolders.Count; i++)
            {
                var effect = nonRestorebleHolders[i].effect;
                if (effect == null)
                    continue;
                clearedEffects.Add(effect.source);
            }

            for (var i = 0; i < effectsToRestore.Count; i++)
            {
                clearedEffects.Add(effectsToRestore[i].source);
            }

            foreach (var key in clearedEffects)
            {
                key.ClearPool();
            }

            base.OnUnload(callback);
        }

        /// <summary>
        /// Сбрасывает все эффекты и очищает контейнер всех плашек
        /// </summary>
        public void Clear()
        {
            // Recycles the effects of restorable holders and of pending ones before emptying those
            // lists and the saved holder values; the id counters are not reset.
            for (var i = 0; i < visualEffectHolders.Count; i++)
            {
                var effect = visualEffectHolders[i].effect;
                if (effect == null)
                    continue;
                effect.Recycle();
            }

            for (var i = 0; i < effectsToRestore.Count; i++)
            {
                effectsToRestore[i].Recycle();
            }

            effectsToRestore.Clear();
            visualEffectHolders.Clear();
            values.holderValues.Clear();
        }
    }
}
