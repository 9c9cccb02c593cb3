/*
 * Defines a skill that swaps the first affected point with a point picked at random from those
 * matching exchangeType and exchangeOwner. The two points exchange building info, owner and value,
 * after their upgrades are stopped. Swappable skill modificators on both points, those with a slot
 * index of zero or more, are recorded per owner and deactivated. Half a second later AdvanceTick
 * restarts the recorded skills for the same owners at the other point's position. Non-swappable
 * ones are only deactivated. The info loads an optional exchange effect in OnLoad and releases its
 * resource reference in OnLoadLate.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI.Windows.Plugins.GameData;
using ME;

namespace BRINOLIO.Database.EnergySkills.Modificators {
    using Gameplay;
    using Gameplay.Modules;
    using Gameplay.Modules.Gameplay;
    using System;
    using Skills;
    using UnityEngine.UI.Windows;

    /*
     * Mechanics: Using Points Swap skill will make swap of current point and target point
     */

    [System.Serializable]
    public class PointsSwap : SkillPointModificatorInfoBase, ILoadableResource, IResourceReference {

        public class Modificator : PointsModificatorBase {

            public readonly PointsSwap info;
            /// <summary>
            /// The point the skill was used on. Swap sets it, and target is the randomly picked
            /// partner.
            /// </summary>
            private PointInfo source;
            private PointInfo target;
            /// <summary>
            /// Skill data gathered from the modificators on each point, grouped by the owner of
            /// each modificator. These are restarted at the opposite point.
            /// </summary>
            private readonly SimpleDictionary<Gameplay.Player, List<SkillData>> sourceSkills = new SimpleDictionary<Gameplay.Player, List<SkillData>>();
            private readonly SimpleDictionary<Gameplay.Player, List<SkillData>> targetSkills = new SimpleDictionary<Gameplay.Player, List<SkillData>>();
            /// <summary>
            /// Delay in seconds between the swap and the restart of the gathered skills. It counts
            /// down once. When it reaches zero or less, no further restarts happen.
            /// </summary>
            private float awaitTimer = 0.5f;
            public Modificator(PointsSwap info) : base(info) {

                this.info = info;

            }

            public override ModificatorBase Clone() {
                
                var copy = base.Clone() as Modificator;
                if (copy == null) return null;

                copy.awaitTimer = this.awaitTimer;
                copy.source = this.source;
                copy.target = this.target;

                // The copy's dictionaries are cleared and then filled with the same keys and the
                // same List instances, not new lists.
                copy.sourceSkills.Clear();
                copy.targetSkills.Clear();
                for (int i = 0; i < this.sourceSkills.Count; ++i) {

                    copy.sourceSkills[this.sourceSkills.GetKeyAt(i)] = this.sourceSkills.GetValueAt(i);

                }
                for (int i = 0; i < this.targetSkills.Count; ++i) {

                    copy.targetSkills[this.targetSkills.GetKeyAt(i)] = this.targetSkills.GetValueAt(i);

                }

                return copy;

            }

            protected override bool Use() {

                if (base.Use() == false) return false;

                // Only the first affected point is swapped. With no points the use still succeeds
                // and nothing changes.
                if (this.points.Count > 0) this.Swap(this.points[0]);

                return true;

            }

            public override bool OnDeactivate() {

                // Deactivating before the delay runs out clears the gathered skills, so none of
                // them are restarted.
                this.sourceSkills.Clear();
                this.targetSkills.Clear();
                
                return base.OnDeactivate();

            }

            public override void AdvanceTick(float deltaTime) {
                
                base.AdvanceTick(deltaTime);

                // The countdown runs only after the skill has been used.
                if (this.isUsed == false) return;

                // With a deltaTime of 0.2, the timer goes 0.5, 0.3, 0.1 and then -0.1. The skills
                // start on the third tick, and later ticks return at this check.
                if (this.awaitTimer <= 0f) return;
                this.awaitTimer -= deltaTime;
                if (this.awaitTimer > 0f) return;

                this.ActivateSkills();

            }

            private void ActivateSkills() {
                
                var battle = Battle.current;
                
                for (int i = 0; i < this.sourceSkills.Count; ++i) {

                    var owner = this.sourceSkills.GetKeyAt(i);
                    var list = this.sourceSkills.GetValueAt(i);
                    for (int j = 0; j < list.Count; ++j) {

                        var skillItem = list[j];
                        // Skills taken from the source point are restarted at the target's
                        // position for their original owner. The loop below does the same the
                        // other way round.
                        battle.skills.StartSkillForPlayer(owner, this.target.GetPosition(), skillItem);

                    }

                }

                for (int i = 0; i < this.targetSkills.Count; ++i) {

                    var owner = this.targetSkills.GetKeyAt(i);
                    var list = this.targetSkills.GetValueAt(i);
                    for (int j = 0; j < list.Count; ++j) {

                        var skillItem = list[j];
                        battle.skills.StartSkillForPlayer(owner, this.source.GetPosition(), skillItem);

                    }

                }

            }

            private void Swap(PointInfo point) {

                if (this.points == null) return;

                var battle = Battle.current;
                var playersModule = battle.players;
                // A candidate must have at least one type bit in common with exchangeType. Its
                // owner's relation to the skill owner must also match exchangeOwner, which by
                // default is Me.
                var list = battle.gameplay.points.Where(x => {

                    return (x.baseModule.type & this.info.exchangeType) != 0 && playersModule.CompareMyRelations(x.GetOwner(), this.owner, this.info.exchangeOwner) == true;

                }).ToList();
                // With no matching point, nothing is recorded or swapped.
                if (list.Count == 0) return;

                var idx = battle.random.GetInt(0, list.Count);
                this.target = list[idx];
                this.source = point;

                // Previous records are dropped so only the modificators present on the two points
                // at this swap are restarted.
                this.sourceSkills.Clear();
                this.targetSkills.Clear();

                var modifs = point.modificators;
                for (int i = 0; i < modifs.Count; ++i) {

                    var mod = modifs[i];
                    // Modificators with a negative slot index are left on the point and not
                    // recorded.
                    if (mod.skillElement.skillItem.slotIndex < 0) continue;
                    if (mod.canBeSwapped == false) {
                        
                        // Modificators that cannot be swapped are removed without being recorded,
                        // so they do not come back at the other point.
                        mod.skillElement.Deactivate(mod);
                        continue;
                        
                    }

                    var owner = mod.owner;
                    var skillItem = mod.skillElement.skillItem.skillData;
                    // Appends to the owner's list, creating it on first use. One owner with two
                    // skills on the point yields one list with two entries.
                    if (this.sourceSkills.TryGetValue(owner, out var list2) == false) list2 = new List<SkillData>();
                    list2.Add(skillItem);
                    this.sourceSkills[owner] = list2;
                    mod.skillElement.Deactivate(mod);

                }
                modifs = this.target.modificators;
                for (int i = 0; i < modifs.Count; ++i) {

                    var mod = modifs[i];
                    if (mod.skillElement.skillItem.slotIndex < 0) continue;
                    if (mod.canBeSwapped == false) {
                        
                        mod.skillElement.Deactivate(mod);
                        continue;
                        
                    }

                    var owner = mod.owner;
                    var skillItem = mod.skillElement.skillItem.skillData;
                    if (this.targetSkills.TryGetValue(owner, out var list2) == false) list2 = new List<SkillData>();
                    list2.Add(skillItem);
                    this.targetSkills[owner] = list2;
                    mod.skillElement.Deactivate(mod);

                }

                // All four values are read before any write, so the exchange does not see
                // half-swapped data. For example, if the source has value 10 and owner A and the
                // target has value 25 and owner B, afterwards the source holds 25 with B and the
                // target holds 10 with A.
                var point1 = point.baseModule.buildingInfo;
                var point2 = this.target.baseModule.buildingInfo;
                var target1 = this.target.GetOwner();
                var target2 = point.GetOwner();
                var val1 = this.target.baseModule.value;
                var val2 = point.baseModule.value;
                // Both upgrades are stopped before the building info and owner are replaced.
                point.baseModule.StopUpgrade(true);
                this.target.baseModule.StopUpgrade(true);
                
                point.baseModule.value = val1;
                this.target.baseModule.value = val2;
                point.baseModule.SetBuildingInfo(point2, true);
                point.baseModule.SetOwner(target1);
                this.target.baseModule.SetBuildingInfo(point1, true);
                this.target.baseModule.SetOwner(target2);

                // The exchange effect plays only on the target, and only if its template was
                // loaded.
                if (this.info.exchangedEffectView != null) {

                    this.StartVisualEffects(new PointInfo[] { this.target }, this.info.exchangedEffectView);

                }
                
                // Sets the Shown bit on both points and keeps their other value flags.
                this.target.showValueFlag |= PointInfo.ValueState.Shown;
                this.source.showValueFlag |= PointInfo.ValueState.Shown;

            }

        }

        /// <summary>
        /// Relation between a candidate's owner and the skill owner required for the swap. The
        /// default of Me allows swapping only with the caster's own points.
        /// </summary>
        public BRINOLIO.Gameplay.Modules.PlayersModule.PlayersFilter exchangeOwner = BRINOLIO.Gameplay.Modules.PlayersModule.PlayersFilter.Me;
        [BitMask(typeof(PointInfo.Type))]
        public BRINOLIO.Gameplay.Modules.Gameplay.PointInfo.Type exchangeType = BRINOLIO.Gameplay.Modules.Gameplay.PointInfo.Type.House | BRINOLIO.Gameplay.Modules.Gameplay.PointInfo.Type.Tower | BRINOLIO.Gameplay.Modules.Gameplay.PointInfo.Type.Smithy;
        [Header("Additional visual effects")]
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto exchangedEffectResource;
        /// <summary>
        /// Inactive instance of the loaded exchange effect, or null if the resource is missing or
        /// failed to load.
        /// </summary>
        public SkillVisualEffect exchangedEffectView { get; private set; }
        [NonSerialized]
        private ResourceAuto tempResource;
        public ResourceBase GetResource() {

            return this.tempResource;

        }

        public override ModificatorBase Create() {

            return new Modificator(this);

        }

        /// <summary>
        /// Uses the same sequential load as the other effect skills, with a single item, and then
        /// calls the base OnLoad with the caller's callback.
        /// </summary>
        public override void OnLoad(System.Action callback) {

            System.Action loadGool = () => {

                base.OnLoad(callback);

            };

            var list = new ResourceAuto[] { this.exchangedEffectResource };
            int index = 0;
            ME.Utilities.CallInSequence(loadGool, true, (ResourceAuto item, System.Action c) => {

                this.tempResource = item;
                ++index;
                WindowSystemResources.LoadRefCounter<SkillVisualEffect>(this, (SkillVisualEffect asset) => {

                    switch (index) {
                        case 1: {
                                if (this.exchangedEffectView == null) {

                                    this.exchangedEffectView = Instantiator.Instantiate(asset, true);
                                    this.exchangedEffectView.gameObject.SetActive(false);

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

            // Releases the resource reference once loading is finished. The instantiated effect
            // itself is kept.
            WindowSystemResources.Unload(this, this.exchangedEffectResource, false);

        }

        public void Validate() {}

    }

}
