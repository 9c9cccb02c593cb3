/*
 * Defines a skill that acts on the first unit group moving towards a point that the optional
 * target filter accepts. It marks that group's shortWay with this info, may override its needed
 * count, and shows an entry and an exit effect at `distance` from each end of every sub-spline of
 * the group's route. The info loads the two effect prefabs one after another in OnLoad and keeps
 * inactive instances as pool templates. It releases the resource references in OnLoadLate and
 * destroys the templates in OnUnload. Each modificator handles a single group, guarded by
 * hasGroup, and stops its effects when deactivated.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using ME;
using BRINOLIO.Gameplay.Modules.VisualEffects;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.EnergySkills.Modificators {
    using Gameplay;
    using Gameplay.Modules;
    using Gameplay.Modules.Gameplay;
    using System;
    using Skills;
    using Gameplay.Modules.Routes;
    using Gameplay.Modules.Units;
    using Filters;

    [System.Serializable]
    public class PointsShortWay : SkillPointModificatorInfoBase, ILoadableResource, IResourceReference, IModifiableUnitsCount {

        public class Modificator : PointsModificatorBase {

            /// <summary>
            /// Set after the first group that qualifies, so later groups are ignored. Clone copies
            /// it.
            /// </summary>
            public bool hasGroup { get; private set; }
            private readonly PointsShortWay info;
            public Modificator(PointsShortWay info) : base(info) {

                this.info = info;

            }

            public override ModificatorBase Clone() {

                var copy = base.Clone() as Modificator;
                if (copy == null) return null;

                copy.hasGroup = this.hasGroup;

                return copy;

            }

            public override void OnUnitsMoved(UnitGroup group) {

                base.OnUnitsMoved(group);

                // The filter applies only when targetPointFilter is a SkillPointsFilterBase. A
                // null filter or any other filter type lets every group through.
                var filter = this.info.targetPointFilter as SkillPointsFilterBase;
                if (filter != null) {

                    if (filter.TestPoint(group.toPoint, group.owner, null, true) == false) return;

                }

                // Checked after the filter, so groups the filter rejects never count as the
                // handled group.
                if (this.hasGroup == true) return;

                var route = group.route;
                var fullLength = route.GetLength();
                // The route must be at least twice `distance` long so that the entry and exit
                // spots do not cross. With distance 50, a route of 90 is rejected, while a route
                // of 120 gets effects at 50 and 70.
                if (fullLength < this.info.distance * 2f) return;

                group.shortWay = this.info;
                // The group's needed count is overridden only when count is positive. Zero or less
                // leaves the group's own value.
                if (this.info.count > 0) group.needCount = this.info.count;

                // Spline progress at `distance` from the start and at `distance` before the end,
                // measured along the group's direction of travel.
                var disappearFrom = route.spline.GetProgress(0, this.info.distance, group.direction);
                var disappearTo = route.spline.GetProgress(0, fullLength - this.info.distance, group.direction);

                var rootTransform = Battle.current.GetRoot().GetWindow().transform;
                var subSplines = route.spline.subSplines;
                // Each pool is sized to the number of sub-splines, since every sub-spline gets one
                // entry and one exit effect. The pooled objects are parented under the battle
                // window's transform.
                this.info.effectInView.CreatePool(subSplines.Length, rootTransform);
                this.info.effectOutView.CreatePool(subSplines.Length, rootTransform);

                var battle = Battle.current;
                var vfxModule = battle.visualEffects;
                for (int j = 0; j < subSplines.Length; ++j) {

                    var fromPos = route.spline.InterpolateByDistance(this.info.distance, disappearFrom, j, group.direction, true);
                    var toPos = route.spline.InterpolateByDistance(fullLength - this.info.distance, disappearTo, j, group.direction, true);

                    // Effects are started with this modificator as their key, which lets
                    // StopVisualEffects(this) in OnDeactivate find and stop them.
                    vfxModule.StartVisualEffect(this, this.info.effectInView, fromPos, -1, false);
                    vfxModule.StartVisualEffect(this, this.info.effectOutView, toPos, -1, false);

                }

                this.hasGroup = true;

            }

            public void Stop() {

                this.skillElement.Deactivate(this);

            }

            public override bool OnDeactivate() {

                // Stops every effect started under this modificator before the base deactivation
                // runs.
                Battle.current.visualEffects.StopVisualEffects(this);

                return base.OnDeactivate();

            }

        }

        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto effectInResource;
        /// <summary>
        /// Inactive instance of the loaded entry effect. It is used as the pool template in
        /// OnUnitsMoved and destroyed in OnUnload.
        /// </summary>
        public SkillVisualEffect effectInView { get; private set; }
        [NonSerialized]
        private ResourceAuto tempResource;
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto effectOutResource;
        public SkillVisualEffect effectOutView { get; private set; }
        public SkillFilterBase targetPointFilter;
        /// <summary>
        /// The same value sets the distance from the route start to the entry effect and from the
        /// route end to the exit effect. The route must be at least twice this long.
        /// </summary>
        public float distance = 50f;
        public float disappearDistance = 10f;
        public int count = 30;

        public override ModificatorBase Create() {

            return new Modificator(this);

        }

        /// <summary>
        /// Loads the two effect resources in sequence. loadGool calls the base OnLoad with the
        /// caller's callback when the sequence ends. index counts the items started, so 1 means the
        /// entry effect and 2 the exit effect. This holds only because each item finishes before
        /// the next one starts.
        /// </summary>
        public override void OnLoad(System.Action callback) {

            System.Action loadGool = () => {

                base.OnLoad(callback);

            };

            var list = new ResourceAuto[] { this.effectInResource, this.effectOutResource };
            int index = 0;
            ME.Utilities.CallInSequence(loadGool, true, (ResourceAuto item, System.Action c) => {

                this.tempResource = item;
                ++index;
                WindowSystemResources.LoadRefCounter<SkillVisualEffect>(this, (SkillVisualEffect asset) => {

                    switch (index) {
                        case 1: {
                                // An instance is created only if none exists yet, so a repeated
                                // load keeps the first template.
                                if (this.effectInView == null) {

                                    this.effectInView = Instantiator.Instantiate(asset, true);
                                    this.effectInView.gameObject.SetActive(false);

                                }
                                break;
                            }
                        case 2: {
                                if (this.effectOutView == null) {

                                    this.effectOutView = Instantiator.Instantiate(asset, true);
                                    this.effectOutView.gameObject.SetActive(false);

                                }
                                break;
                            }
                    }

                    this.tempResource = null;
                    c?.Invoke();

                }, () => {

                    this.tempResource = null;
                    c?.Invoke();

                }, true);

            }, list);

        }

        public override void OnLoadLate() {

            base.OnLoadLate();

            // Drops the resource references once loading is finished. The instantiated templates
            // stay alive until OnUnload.
            WindowSystemResources.Unload(this, this.effectInResource, false);
            WindowSystemResources.Unload(this, this.effectOutResource, false);

        }

        public override void OnUnload() {

            base.OnUnload();

            // Pooled copies are cleared before the template is destroyed, and both references are
            // set to null afterwards.
            if (this.effectInView != null) {

                this.effectInView.ClearPool();
                Instantiator.Destroy(this.effectInView);

            }

            if (this.effectOutView != null) {

                this.effectOutView.ClearPool();
                Instantiator.Destroy(this.effectOutView);

            }

            this.effectInView = null;
            this.effectOutView = null;

        }

        public void Validate() {}

        public ResourceBase GetResource() {

            return this.tempResource;

        }

        /// <summary>
        /// Only effectUnitsCount is tied to count, and its setter truncates to int. The From and To
        /// properties are independent stored values.
        /// </summary>
        public float effectUnitsCount { get { return this.count; } set { this.count = (int)value; } }
        public float effectUnitsCountFromValue { get; set; }
        public float effectUnitsCountToValue { get; set; }

    }

}
