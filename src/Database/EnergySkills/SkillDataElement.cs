/*
 * Holds the serialized settings for one energy-skill element: which players it runs for, how it is
 * activated and deactivated and under which conditions, the target filter, its modificators and
 * its visual effects. CreateElement builds a runtime SkillElement from these settings. OnLoad
 * loads the modificators one after another, then the visual effects, and only then runs the
 * caller's callback. OnLoadLate and OnUnload then pass each lifecycle step on to the same effects
 * and modificators. The nested VisualEffectsInfo loads up to three effect prefabs in turn and
 * keeps one inactive instance of each.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.EnergySkills {

    using Conditions;
    using Filters;
    using Modificators;
    using BRINOLIO.Database.Skills;

    [Serializable]
    public class SkillDataElement {

        public enum ControlType {Local, Remote, OnProc}
        public enum ConditionType { Any, All }

        [Header("Execute for")] public Gameplay.Modules.PlayersModule.PlayersFilter executeFilter;

        [Header("Touch control")]
        public TouchActivationControl touchControl;

        [Header("UpdateCursor")]
        public bool updateMousePosition = true;

        [Header("Energy spend")]
        public bool isSpendsEnergy;
        public bool isSecondaryActiveElement;
        public int customEnergySpending = -1;

        [Header("Visual Effects")]
        public VisualEffectsInfo[] visualEffects;

        [Header("Activation")]
        public ControlType activationControl;
        public ConditionType activateIf;
        public SkillModifyConditionInfoBase[] activateConditionsInfo;

        /// <summary>
        /// With All, this is true only if every activation condition is instant; with Any, it is
        /// true if at least one is. For example, with one instant condition and one timeout, All
        /// gives false and Any gives true. An empty array gives true under All and false under Any.
        /// </summary>
        public bool isInstantActivation {
            get {
                return activateIf == ConditionType.All ?
                       this.activateConditionsInfo.All(x => x is SkillModificatorConditionInstant) :
                       this.activateConditionsInfo.Any(x => x is SkillModificatorConditionInstant);
            }
        }

        [Header("Deactivation")]
        public ControlType deactivationControl;
        public ConditionType deactivateIf;
        public SkillModifyConditionInfoBase[] deactivateConditionsInfo;

        [Header("Filter")]
        public SkillFilterBase filter;

        [Header("Modificators")]
        public SkillModificatorInfoBase[] modificators;

        /// <summary>
        /// Each call builds a new SkillElement that takes this data object as its settings.
        /// </summary>
        public SkillElement CreateElement() {

            return new SkillElement(this);

        }

        /// <summary>
        /// Null modificator slots are skipped, so an array with empty entries is accepted here.
        /// </summary>
        public void PrepareRangeEffectPool() {

            for (int i = 0; i < this.modificators.Length; ++i) {

                var modificator = this.modificators[i];
                if (modificator == null) continue;
                modificator.PrepareRangeEffectPool();

            }

        }

        /// <summary>
        /// Loading is chained: the modificators load in sequence, and their completion starts the
        /// sequential load of the visual effects, whose completion finally calls the callback.
        /// </summary>
        public void OnLoad(Action callback) {

            Action onModifiersLoaded = () => {

                ME.Utilities.CallInSequence<VisualEffectsInfo>(callback, this.visualEffects, (item, c) => item.OnLoad(c), false);

            };

            ME.Utilities.CallInSequence<SkillModificatorInfoBase>(onModifiersLoaded, this.modificators, (modificator, c1) => modificator.OnLoad(c1), false);

        }

        public void OnLoadLate() {

            // Unlike Validate, these loops do not check for null arrays or null entries.
            for (int i = 0; i < this.visualEffects.Length; ++i) this.visualEffects[i].OnLoadLate();
            for (int i = 0; i < this.modificators.Length; ++i) {

                var item = this.modificators[i];
                item.OnLoadLate();

            }

        }

        public void OnUnload() {

            // Unloads the element's own effects first, then each modificator along with the visual
            // effects held by that modificator.
            for (int i = 0; i < this.visualEffects.Length; ++i) this.visualEffects[i].OnUnload();
            for (int i = 0; i < this.modificators.Length; ++i) {

                var item = this.modificators[i];
                item.OnUnload();
                for (int j = 0; j < item.visualEffects.Length; ++j) item.visualEffects[j].OnUnload();

            }

        }

        public void Validate() {

            // Null modificators and modificators without a visualEffects array are skipped.
            for (int i = 0; i < this.visualEffects.Length; ++i) this.visualEffects[i].Validate();
            for (int i = 0; i < this.modificators.Length; ++i) {

                var item = this.modificators[i];
                if (item == null) continue;
                if (item.visualEffects == null) continue;
                for (int j = 0; j < item.visualEffects.Length; ++j) item.visualEffects[j].Validate();

            }

        }

        /// <summary>
        /// Returns -1 when the element spends no energy or has no timeout deactivation condition.
        /// Otherwise it returns the longest timeout; timeouts of 2 and 5 give 5.
        /// </summary>
        public float maxDurationByDeactivation {
            get {
                if (!this.isSpendsEnergy) return -1f;
                var list = this.deactivateConditionsInfo.OfType<SkillModificatorConditionTimeout>();
                if (!list.Any()) return -1f;
                var m = list.Max(x => x.time);
                return m;
            }
        }

        public enum TouchActivationControl : byte {

            DragBegin,
            DragEnd

        }

        /// <summary>
        /// Effect resources for one element. The scene instances are created at load time, kept
        /// inactive and handed out through the getters.
        /// </summary>
        [Serializable]
        public class VisualEffectsInfo : ILoadableObject, ILoadableResource, IResourceReference {

            public Gameplay.Modules.PlayersModule.PlayersFilter showEffectFor;

            [ResourceParameters(ResourceAuto.ControlType.None)]
            public ResourceAuto mouseCursorEffectResource;
            [NonSerialized]
            private SkillVisualEffect mouseCursorEffectView;

            public SkillVisualEffect GetMouseCursorEffectView() {
                return this.mouseCursorEffectView;
            }

            [ResourceParameters(ResourceAuto.ControlType.None)]
            public ResourceAuto onHilightAllObjectsEffectResource;
            [NonSerialized]
            private SkillVisualEffect onHilightAllObjectsEffectView;

            public SkillVisualEffect GetOnHilightAllObjectsEffectView() {
                return this.onHilightAllObjectsEffectView;
            }

            [ResourceParameters(ResourceAuto.ControlType.None)]
            public ResourceAuto onHilightEveryObjectEffectResource;
            [NonSerialized]
            private SkillVisualEffect onHilightEveryObjectEffectView;

            public SkillVisualEffect GetOnHilightEveryObjectEffectView() {
                return this.onHilightEveryObjectEffectView;
            }

            /// <summary>
            /// Holds the resource that is loading at the moment, for GetResource. It is set before
            /// each load and cleared in both the success and failure callbacks.
            /// </summary>
            [NonSerialized]
            private ResourceAuto tempResource;
            public ResourceBase GetResource() {
                return this.tempResource;
            }

            public void OnLoad(Action callback) {

                // index follows the order of the resource array passed below: 1 is the cursor
                // effect, 2 the all-objects highlight and 3 the every-object highlight. It is read
                // inside the load callback, so the mapping only holds if each item finishes before
                // the next one starts.
                var index = 0;
                ME.Utilities.CallInSequence<ResourceAuto>(callback, true, (item, c) => {

                    this.tempResource = item;
                    ++index;
                    WindowSystemResources.LoadRefCounter<SkillVisualEffect>(this, asset => {

                        // A view is created only while its field is still null, so calling OnLoad
                        // again does not make extra instances. Each new instance is made inactive
                        // at once.
                        if (index == 1) {
                            if (this.mouseCursorEffectView == null) {
                                this.mouseCursorEffectView = Instantiator.Instantiate(asset, true);
                                this.mouseCursorEffectView.gameObject.SetActive(false);
                            }

                        } else if (index == 2) {
                            if (this.onHilightAllObjectsEffectView == null) {
                                this.onHilightAllObjectsEffectView = Instantiator.Instantiate(asset, true);
                                this.onHilightAllObjectsEffectView.gameObject.SetActive(false);
                            }
                        } else if (index == 3) {
                            if (this.onHilightEveryObjectEffectView == null) {
                                this.onHilightEveryObjectEffectView = Instantiator.Instantiate(asset, true);
                                this.onHilightEveryObjectEffectView.gameObject.SetActive(false);
                            }
                        }

                        // Whether the load succeeds or fails, c is still called so the sequence
                        // moves on to the next resource and finally reaches the outer callback.
                        this.tempResource = null;
                        if (c != null) c();

                    }, () => {

                        this.tempResource = null;
                        if (c != null) c();

                    }, true);

                }, new[] { this.mouseCursorEffectResource, this.onHilightAllObjectsEffectResource, this.onHilightEveryObjectEffectResource });

            }

            public void OnLoadLate() {

                // Calls Unload on each of the three resources with false. The instantiated views
                // stay in place until OnUnload.
                WindowSystemResources.Unload(this, this.mouseCursorEffectResource, false);
                WindowSystemResources.Unload(this, this.onHilightAllObjectsEffectResource, false);
                WindowSystemResources.Unload(this, this.onHilightEveryObjectEffectResource, false);

            }

            /// <summary>
            /// Destroys the views and nulls their fields, so a later OnLoad passes the null checks
            /// and instantiates them again.
            /// </summary>
            public void OnUnload() {

                Instantiator.Destroy(this.mouseCursorEffectView);
                this.mouseCursorEffectView = null;
                Instantiator.Destroy(this.onHilightAllObjectsEffectView);
                this.onHilightAllObjectsEffectView = null;
                Instantiator.Destroy(this.onHilightEveryObjectEffectView);
                this.onHilightEveryObjectEffectView = null;

            }

            public void Validate() {

            }

        }

    }

}
