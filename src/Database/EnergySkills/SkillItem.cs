/*
 * Runs one skill for one owner during a battle. Its lasting state (index, cooldown, unique id,
 * owner index, mouse position, skill data and element values) sits in a Values object that
 * Battle.current.currentState.skills keeps at this item's index, so the properties read and write
 * there and RestoreState can rebuild the live SkillElement list from it. Activation goes from
 * Activate or Toggle to the owner's ActivateSkill, then OnActivate creates elements for items that
 * pass their execute filter, while ActivateElement reuses or creates single elements. After every
 * change to the element list, values.elementValues is rebuilt to mirror it. AdvanceTick ticks the
 * elements, drops finished ones and counts the cooldown down.
 */
using BRINOLIO.Database.Map;
using BRINOLIO.Database.Skills;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Managers;
using BRINOLIO.UI.Gameplay.Gameplay.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Analytics;
using UnityEngine.UI.Windows.Workers;

namespace BRINOLIO.Database.EnergySkills {
    using Gameplay;
    using BRINOLIO.Gameplay.Modules.AI;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using UnityEngine.UI.Windows.Extensions;
    using UnityEngine.UI.Windows.MaterialsCollection;

    public class SkillItem {

        public class Values : BRINOLIO.Extensions.ValuesBase {

            public int index;
            public float cooldown;
            public int uniqueId;
            public int ownerIdx;
            public Vector2 mousePosition;
            public SkillData skillData;
            
            private List<SkillElement.Values> _elementValues = new List<SkillElement.Values>();
            public List<SkillElement.Values> elementValues {

                get => this._elementValues;
                set => this._elementValues = value;

            }

            /// <summary>
            /// Scalars and the skillData reference are copied as they are, while each element value
            /// gets a fresh SkillElement.Values, so the two lists do not share entries.
            /// </summary>
            public void CopyFrom(SkillItem.Values values) {

                this.index = values.index;
                this.uniqueId = values.uniqueId;
                this.cooldown = values.cooldown;
                this.ownerIdx = values.ownerIdx;
                this.mousePosition = values.mousePosition;
                this.skillData = values.skillData;
                
                this.elementValues.Clear();
                for (int i = 0; i < values.elementValues.Count; ++i) {
                    
                    var elementValues = new SkillElement.Values();
                    elementValues.CopyFrom(values.elementValues[i]);
                    this.elementValues.Add(elementValues);

                }

            }

        }

        /// <summary>
        /// Every property below goes through this lookup by index, so index must be set before any
        /// of them are used.
        /// </summary>
        public SkillItem.Values values {
            get => Battle.current.currentState.skills.Get(this.index).energyValues;
        }

        public SkillData skillData {
            get => this.values.skillData;
            set => this.values.skillData = value;
        }

        public int uniqueId {
            get => this.values.uniqueId;
            private set => this.values.uniqueId = value;
        }

        public BRINOLIO.Gameplay.Player _owner;
        public BRINOLIO.Gameplay.Player owner {
            get {
                // An ownerIdx of -1 means no owner. A failed search stores -1, so later reads
                // return null without searching again.
                if (this.values.ownerIdx == -1) return null;
                if (this._owner != null) return this._owner;
                this._owner = Battle.current.players.players.FirstOrDefault(x => x.index == this.values.ownerIdx);
                if (this._owner == null) this.values.ownerIdx = -1;
                return this._owner;
            }
            private set {
                this.values.ownerIdx = (value != null ? value.index : -1);
                this._owner = value;
            }
        }

        public Vector2 mousePosition {
            get => this.values.mousePosition;
            private set => this.values.mousePosition = value;
        }

        public float cooldown {
            get => this.values.cooldown;
            set => this.values.cooldown = value;
        }

        /// <summary>
        /// With a cached cooldown of 10 and 4 seconds left this gives 0.6; a non-positive cached
        /// cooldown always reports 1.
        /// </summary>
        public float cooldownProgress {
            get {
                
                if (this.skillData.cachedCooldown <= 0f) return 1f;
                return 1f - this.cooldown / this.skillData.cachedCooldown;
                
            }
        }

        public readonly int index;
        public int slotIndex;
        public List<SkillElement> elements = new List<SkillElement>();

        public SkillItem(BRINOLIO.Gameplay.Modules.SkillsModule module, BRINOLIO.Gameplay.Player owner, SkillData skillData, int index, int slotIndex) {

            // index is assigned first because owner and skillData are written through values,
            // which is found by this index.
            this.index = index;
            this.slotIndex = slotIndex;
            this.owner = owner;
            this.skillData = skillData;
            this.values.index = index;
            // The skills module hands out the unique id when this item is registered.
            this.uniqueId = Battle.current.skills.RegisterSkillItem(this);
            
            ME.WeakReferenceInfo.Register(this);

        }

        /// <summary>
        /// This sets the owner's shared special cooldown, not this item's own cooldown, and does
        /// nothing for non-special skills.
        /// </summary>
        public void ResetSpecialCooldown() {

            if (this.skillData.isSpecial == false) return;

            this.owner.specialSkillCooldown = this.skillData.cachedCooldown;

        }

        public void AdvanceTick(float deltaTime) {

            var hasCanceledOrCompletedStates = false;
            // Every element is ticked before cleanup; if any became complete, UnregisterElements
            // also drops cancelled elements.
            for (int i = 0; i < this.elements.Count; ++i) {
                var element = this.elements[i];
                element.AdvanceTick(deltaTime);
                hasCanceledOrCompletedStates |= element.isComplete;
            }

            if (hasCanceledOrCompletedStates == true) this.UnregisterElements();

            if (this.cooldown <= 0f) return;
            // The countdown is scaled by the owner's coefficient: at 0.5, a 0.1 s tick takes 0.05
            // off. It can end below zero, and any value at or below zero counts as ready.
            this.cooldown -= deltaTime * this.owner.skillCooldownCoefficient;

        }

        public void Update(float deltaTime) {

            for (int i = 0; i < this.elements.Count; ++i) {
                var element = this.elements[i];
                element.Update(deltaTime);
            }

        }

        public void Activate() {

            this.Activate(false);

        }

        /// <summary>
        /// Only cooldown and data are checked here; energy is not checked on this path.
        /// </summary>
        public void Activate(bool byTouch) {

            if (this.cooldown > 0f) return;
            if (this.skillData == null) return;

            this.owner.ActivateSkill(this, byTouch);

        }

        public void ResetCooldown() {

            this.cooldown = this.skillData.cachedCooldown;

        }

        public void OnActivate(bool byTouch) {

            var me = Battle.current.players.me;
            // Elements are created only for the local player's own item outside replays, and only
            // when its slot is allowed.
            if (me != this.owner || Battle.current.HasMode(Battle.Mode.Replay)) return;
            if (me.IsSkillAllowed(this.slotIndex) == false) return;

            Analytics.SendEvent("Gameplay", "skill", this.skillData.clientId.ToString());

            Battle.current.gameplay.onSkillUsed.Invoke(this.owner, this);

            for (int i = 0; i < this.skillData.items.Length; ++i) {

                var item = this.skillData.items[i];
                if (Battle.current.players.CompareMyRelations(me, owner, item.executeFilter) == false) continue;

                // The loop index i is the item index handed to Init, so skipped items leave gaps
                // in the indices of the elements.
                var element = item.CreateElement();
                element.isActivatedByTouch = byTouch;
                this.elements.Add(element);
                element.Init(this, i);

            }
            
            this.values.elementValues = this.elements.Select(x => x.values).ToList();

        }

        public bool isAwaitingForActivation {
            get {

                if (this.elements == null || this.elements.Count == 0) return false;
                // The item is waiting when an activated element belongs to an item that neither
                // spends energy nor is a secondary active element; Toggle then cancels instead of
                // activating.
                var waitingElements = this.elements.Where(x => x.isActivated == true && (x.element.isSpendsEnergy == false && x.element.isSecondaryActiveElement == false));
                if (waitingElements.Any() == false) return false;
                return true;

            }
        }

        public void Toggle() {

            this.Toggle(false);

        }

        public void Toggle(bool byTouch) {

            if (this.isAwaitingForActivation == true) {

                this.Cancel();

            } else {

                this.Activate(byTouch);

            }

        }

        /// <summary>
        /// Unlike OnActivate, this does not check for the local player, replay mode or the slot;
        /// with onlySpend set, only energy-spending items make elements.
        /// </summary>
        public void ActivateAt(IModifiable modifiable, bool onlySpend = false) {

            var me = Battle.current.players.me;

            Analytics.SendEvent("Gameplay", "skill", this.skillData.clientId.ToString());

            Battle.current.gameplay.onSkillUsed.Invoke(this.owner, this);
            
            for (int i = 0; i < this.skillData.items.Length; ++i) {

                var item = this.skillData.items[i];
                if (onlySpend == true && item.isSpendsEnergy == false) continue;
                if (Battle.current.players.CompareMyRelations(me, owner, item.executeFilter) == false) continue;

                var element = item.CreateElement();
                this.elements.Add(element);
                element.InitAt(this, i, modifiable);

            }

            this.values.elementValues = this.elements.Select(x => x.values).ToList();

        }

        /// <summary>
        /// activatedElements is cleared and then filled with what was activated; the result is true
        /// if at least one energy-spending item produced an element. Each ActivateElement call
        /// checks energy and cooldown again.
        /// </summary>
        public bool ActivateEnergySpendElements(Vector2 position, List<SkillElement> activatedElements = null) {

            var result = false;

            if (activatedElements != null) activatedElements.Clear();

            for (var i = 0; i < this.skillData.items.Length; ++i) {
                
                var item = skillData.items[i];
                if (item.isSpendsEnergy == false) continue;
                var element = this.ActivateElement(i, position);
                if (element == null) continue;
                if (activatedElements != null) {
                    activatedElements.Add(element);
                }

                result = true;

            }

            return result;

        }

        public bool CanBeActivated() {

            // The neutral player bypasses the cooldown and energy checks; for others, energy equal
            // to the cost is enough.
            if (this.owner == Battle.current.players.neutral) return true;
            
            if (this.cooldown > 0f) return false;

            var energy = this.owner.skillEnergy;
            return (energy >= this.skillData.energy);

        }

        public SkillElement ActivateElement(int elementIndex, Vector2 position) {

            if (this.CanBeActivated() == false) return null;
            if (elementIndex < 0 || elementIndex >= this.skillData.items.Length) return null;

            if (this.elements == null) this.elements = new List<SkillElement>();

            // The first element of the same item that is not yet activated is reused, so repeated
            // calls do not stack elements while one is still pending.
            for (int i = 0; i < this.elements.Count; ++i) {
                
                var elementToReactivate = this.elements[i];
                if (elementToReactivate.index != elementIndex) continue;
                if (elementToReactivate.isActivated == true) continue;
                elementToReactivate.OnActivate(position);
                this.values.elementValues = this.elements.Select(x => x.values).ToList();
                return elementToReactivate;

            }

            var element = this.skillData.items[elementIndex];
            var elementInstance = element.CreateElement();
            this.elements.Add(elementInstance);
            // Init runs before OnActivate so the element is bound to this item when it is
            // activated.
            elementInstance.Init(this, elementIndex);
            elementInstance.OnActivate(position);

            this.values.elementValues = this.elements.Select(x => x.values).ToList();
            return elementInstance;

        }

        /// <summary>
        /// Returns whether any element can be cancelled; the owner is asked to cancel only in that
        /// case.
        /// </summary>
        public bool Cancel() {
            bool hasCancelableElements = false;
            foreach (var t in this.elements)
            {
                hasCancelableElements |= t.canBeCancelled;
            }

            if (hasCancelableElements == true)
            {
                this.owner.CancelSkill(this);
            }

            return hasCancelableElements;
        }

        public void OnCancel() {

            // Only the local player's item hides the cursor icon and cancels its elements.
            if (this.owner != Battle.current.players.me) return;

            SkillElement.OnHideCursorIcon();

            for (int i = 0; i < this.elements.Count; ++i) {
                this.elements[i].Cancel();
            }

            this.UnregisterElements();

        }

        public void DeactivateAllElements() {

            for (int i = 0; i < this.elements.Count; ++i) {
                var element = this.elements[i];
                // Every element is deactivated, whatever its item index.
                element.OnDeactivate();
            }

            this.UnregisterElements();

        }

        public void OnDeactivateElement(int index) {

            // The bound is the number of skill items, since matching is by item index.
            if (index < 0 || index >= this.skillData.items.Length) return;

            var isDeactivated = false;
            for (int i = 0; i < this.elements.Count; ++i) {

                var element = this.elements[i];
                if (element.index != index) continue;
                element.OnDeactivate();
                isDeactivated = true;

            }
            
            // Cleanup runs only if at least one element had that item index.
            if (isDeactivated == false) return;

            this.UnregisterElements();

        }

        private void UnregisterElements() {

            // Only complete elements are unregistered from the skills module; cancelled ones that
            // are not complete are removed below without that call.
            for (int i = 0; i < this.elements.Count; ++i) {

                var element = this.elements[i];
                if (element.isComplete == false) continue;
                Battle.current.skills.UnregisterSkillElement(element.uniqueId);

            }

            // Both complete and cancelled elements leave the list, and the mirrored values follow.
            this.elements.RemoveAll(x => {

                var isCancelled = true;
                return (x.isComplete == true || x.isCancelled == isCancelled);

            });

            this.values.elementValues = this.elements.Select(x => x.values).ToList();

        }
        
        public void OnMouseMove(Vector2 position) {

            // The position is stored in values even when no element is live.
            this.mousePosition = position;

            for (int i = 0; i < this.elements.Count; ++i) {
                var element = this.elements[i];
                if (element.isCancelled == true ||
                    element.isComplete == true) continue;
                this.elements[i].OnMouseMove();
            }

        }

        public bool OnMouseDown(Vector2 position, PointerEventData.InputButton button) {

            var result = false;
            this.mousePosition = position;
            
            // Note: Added temp list to handle all elements at this frame, not handle elements that were captured on the next frame after activated
            var tmpElements = this.elements.ToList();
            // The call comes before the || so every element receives the press, and the result is
            // true if any element handled it.
            for (int i = 0; i < tmpElements.Count; ++i) result = tmpElements[i].OnMouseDown(button) || result;

            return result;

        }

        /// <summary>
        /// Current elements are unregistered and dropped, then rebuilt from values.elementValues,
        /// each created from its stored element data and initialised from its saved values.
        /// </summary>
        public void RestoreState(Values energyValues) {

            for (int i = 0; i < this.elements.Count; ++i) {

                this.elements[i].Unregister();

            }
            this.elements.Clear();

            for (int i = 0; i < this.values.elementValues.Count; ++i) {

                var elementValues = this.values.elementValues[i];
                var elementInstance = elementValues.element.CreateElement();
                elementInstance.Init(elementValues);
                this.elements.Add(elementInstance);

            }

        }
        
        public void OnRestart() {

            this.DeactivateAllElements();

        }

        /// <summary>
        /// Elements unload first, then data, id and owner are cleared in the shared values, setting
        /// the owner index to -1.
        /// </summary>
        public void OnUnload() {

            for (int i = 0; i < this.elements.Count; ++i) {
                this.elements[i].OnUnload();
            }

            this.skillData = null;
            this.uniqueId = -1;
            this.owner = null;
            this.elements.Clear();

        }

        public void OnDragEnd() {

            for (int i = 0; i < this.elements.Count; ++i) {
                var element = this.elements[i];
                if (element.isCancelled == true ||
                    element.isComplete == true) continue;
                this.elements[i].OnDragEnd();
            }

        }

    }

}
