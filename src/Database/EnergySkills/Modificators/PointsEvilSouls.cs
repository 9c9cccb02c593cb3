/*
 * Turns units lost in attacks into delayed damage against nearby points. After use, each loss of
 * units by attack adds to a running total. AdvanceTick advances a timer, and when it reaches
 * collectUnitsDuration, Explode runs once: it picks the closest points that pass damageFilter, up
 * to count of them, and splits the damage among them. On the configuration side, OnLoad loads
 * affectionResource and instantiates one inactive prototype view, StartAffectionEffect plays
 * pooled copies at each hit point, and OnUnload clears the pool. Clone copies both the timer and
 * the running total.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRINOLIO.Database.EnergySkills.Filters;
    using BRINOLIO.Database.Skills;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using UnityEngine;
    using UnityEngine.Extensions;
    using UnityEngine.UI.Windows;

    /// <summary>
    /// Dead units make the damage to enemy points.
    /// </summary>
    public class PointsEvilSouls : SkillPointModificatorInfoBase, ILoadableObject, ILoadableResource, IResourceReference, IModifiableItemsCount, IModifiableEffectForce {

        public class Modificator : PointsModificatorBase {

            public readonly PointsEvilSouls info;

            public Modificator(PointsEvilSouls info) : base(info) {

                this.info = info;

            }

            #region Logic

            /// <summary>
            /// Total count of units lost to attacks, collected after use and before the timer
            /// expires.
            /// </summary>
            private float accumulatedUnits;

            /// <summary>
            /// Seconds accumulated through AdvanceTick; once it reaches collectUnitsDuration it
            /// stops advancing.
            /// </summary>
            private float timer;

            public override ModificatorBase Clone() {

                var clone = base.Clone() as Modificator;
                if (clone == null) return null;

                clone.accumulatedUnits = this.accumulatedUnits;
                clone.timer = this.timer;

                return clone;

            }

            public override void AdvanceTick(float deltaTime) {

                base.AdvanceTick(deltaTime);

                this.UpdateTimer(deltaTime);

            }

            /// <summary>
            /// Advances the timer only until it reaches the duration, so Explode runs at most once
            /// per instance.
            /// </summary>
            private void UpdateTimer(float deltaTime) {

                if (this.timer >= this.info.collectUnitsDuration) return;

                this.timer += deltaTime;
                // With a duration of 5 and ticks of 0.5, the tenth tick brings the total to 5 and
                // triggers Explode.
                if (this.timer < this.info.collectUnitsDuration) return;

                this.Explode();

            }

            public override void OnUnitsLost(float count, PlayerStatistic.Key reason) {

                base.OnUnitsLost(count, reason);

                // Only losses with the reason UnitsDeadByAttack count; other losses are ignored.
                if (reason != PlayerStatistic.Key.UnitsDeadByAttack) return;
                // Losses before use, and losses after the collection window, are not counted.
                if (this.isUsed == false || this.timer > this.info.collectUnitsDuration) return;

                this.accumulatedUnits += count;

            }

            private void Explode() {

                // Visual effects are stopped before any early return, so they end even when no
                // damage is dealt.
                this.StopVisualEffects();

                if (this.points.Count == 0) return;

                if (this.accumulatedUnits <= 0f) return;

                // Any filter that is not a SkillPointsFilter causes Explode to deal no damage.
                var pointsFilter = this.info.damageFilter as SkillPointsFilter;
                if (pointsFilter == null) return;

                var battle = Battle.current;

                // Candidates are battle points outside this modificator's own points that pass the
                // filter, given the building info, the skill owner and the point's owner.
                var candidatePoints = battle.gameplay.points.Where(x => !this.points.Contains(x) && pointsFilter.TestPoint(x.baseModule.buildingInfo,
                                                                                                                           this.owner,
                                                                                                                           x.GetOwner()) == true).ToList();

                if (candidatePoints.Count == 0) return;

                // Points are ordered by squared distance to their closest own point. Squared
                // lengths keep the same order without square roots.
                candidatePoints = candidatePoints.OrderBy(x => this.points.Min(y => (x.position - y.position).sqrMagnitude)).ToList();

                // At most count points are hit; if count is zero or negative, none are.
                var count = Mathf.Min(candidatePoints.Count, this.info.count);
                var points = new List<PointInfo>();
                for (int i = 0; i < count; ++i) {

                    points.Add(candidatePoints[i]);

                }

                // For example, 60 units lost, 3 targets and 100 percent give 60 / 3 × 100 / 100 =
                // 20 damage per point.
                var damage = this.accumulatedUnits / count * this.info.damagePercent / 100f;

                var skillOwner = this.owner;
                for (int i = 0; i < points.Count; ++i) {

                    var point = points[i];
                    // The modificator passes itself as the last-but-one argument to the attack
                    // call.
                    point.baseModule.Attack(damage, this.owner, 1f, out var _, this, false);
                    
                    this.info.StartAffectionEffect(point.GetPosition(), skillOwner);

                }

            }

            #endregion

        }

        #region Configuration

        /// <summary>
        /// Decides which points can be hit; it must be a SkillPointsFilter.
        /// </summary>
        public SkillFilterBase damageFilter;

        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto affectionResource;

        /// <summary>
        /// Inactive prototype of the hit effect, assigned only in OnLoad and only once.
        /// </summary>
        public SkillVisualEffect affectionView { get; private set; }

        /// <summary>
        /// Maximum number of points hit, and also the pool size passed to CreatePool; itemsCount
        /// maps onto this field.
        /// </summary>
        public int count = 3;

        /// <summary>
        /// Length of the collection window in seconds, counted from the first tick.
        /// </summary>
        public float collectUnitsDuration = 5f;
        /// <summary>
        /// Percentage of the collected units turned into total damage; effectForce maps onto this
        /// field.
        /// </summary>
        public float damagePercent = 100f;

        /// <summary>
        /// Loads the resource in sequence and calls base.OnLoad(callback) only from done, so the
        /// base load finishes after the resource has been loaded.
        /// </summary>
        public override void OnLoad(Action callback) {

            Action done = () => {

                base.OnLoad(callback);

            };

            var index = 0;
            ME.Utilities.CallInSequence(done, true, (item, flowCallback) => {

                // While set, GetResource returns this item; the object passes itself to
                // LoadRefCounter.
                this.tempResource = item;
                
                // Counts processed items, so only the first one can create the view.
                ++index;

                 WindowSystemResources.LoadRefCounter<SkillVisualEffect>(this, (SkillVisualEffect asset) => {

                     // The view is instantiated only for the first item and only if none exists,
                     // which keeps repeated loads from creating duplicates.
                     if (index == 1 && this.affectionView == null) {

                        this.affectionView = Instantiator.Instantiate(asset, true);
                        this.affectionView.gameObject.SetActive(false);

                    }

                    // The temporary resource is cleared before the sequence continues, whether the
                    // load succeeds or fails.
                    this.tempResource = null;

                    flowCallback?.Invoke();
                    
                }, () => {

                    this.tempResource = null;
                
                    flowCallback?.Invoke();
                
                }, true);

            }, this.affectionResource);

        }

        /// <summary>
        /// Only the pool is cleared; the prototype reference is kept.
        /// </summary>
        public override void OnUnload() {
            
            base.OnUnload();
            
            if (this.affectionView == null) return;

            this.affectionView.ClearPool();

        }

        public void Validate() { }

        /// <summary>
        /// Excluded from serialization, because the reference holds only while a load is in
        /// progress.
        /// </summary>
        [NonSerialized]
        private ResourceAuto tempResource;
        public ResourceBase GetResource() {

            return this.tempResource;

        }

        /// <summary>
        /// Does nothing when no view has loaded. Otherwise it prepares a pool of count instances
        /// and starts one at the given position for the owner.
        /// </summary>
        public void StartAffectionEffect(Vector2 position, Player owner) {

            if (this.affectionView == null) return;

            this.affectionView.CreatePool(count, (Transform)null);

            var visualEffects = Battle.current.visualEffects;
            visualEffects.StartVisualEffect(owner, this.affectionView, position, -1f, false);

        }

        #endregion

        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {

            return new Modificator(this);

        }

        public int itemsCount { get { return this.count; } set { this.count = value; } }
        public float effectForce { get { return this.damagePercent; } set { this.damagePercent = value; } }
        /// <summary>
        /// These two are plain auto-properties with no link to damagePercent.
        /// </summary>
        public float effectForceFromValue { get; set; }  
        public float effectForceToValue { get; set; }  

    }

}
