/*
 * Moves units from a source point to a destination point over time, with optional hidden effect
 * views shown at each end. The info part loads the two effect resources one after another and
 * keeps one instantiated view for each. The nested Modificator holds the running state. After Use
 * records the points and amounts, AdvanceTick drives three phases in order: the grab drains the
 * source, a short pause passes, and the fill adds the collected units to the destination. An owner
 * change, a failed filter check or a merge with another filling teleport can end a phase early.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    [Serializable]
    public class PointsTeleport : SkillPointModificatorInfoBase, ILoadableObject, ILoadableResource, IResourceReference
    {
        [Header("Additional visual effects")]
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto sourcePointEffectResource;

        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto destinationPointEffectResource;

        /// <summary>
        /// Resource whose load is in progress. It is set before each LoadRefCounter call and
        /// cleared in both callbacks, so GetResource reports it only while a load runs.
        /// </summary>
        [NonSerialized]
        private ResourceAuto tempResource;
        public SkillVisualEffect sourcePointEffectView { get; private set; }
        public SkillVisualEffect destinationPointEffectView { get; private set; }


        [Header("Parameters")]
        public GDBool selectPoint;

        public GDBool removeIfUsedWrong;

        /// <summary>
        /// When set, GetUnitsCount moves movePercent percent of the source's value instead of the
        /// value passed to Use.
        /// </summary>
        public GDBool useMovePercent;

        public GDFloat movePercent;

        /// <summary>
        /// Seconds over which units are taken from the source; zero or less takes them all at once
        /// in Use.
        /// </summary>
        public GDFloat grabUnitsDuration;

        /// <summary>
        /// Seconds over which collected units are added to the destination; when both durations are
        /// zero or less, Use moves everything immediately.
        /// </summary>
        public GDFloat fillUnitsDuration;

        /// <summary>
        /// TestPoint can only pass when this is a SkillPointsFilter; any other type leaves the
        /// Modificator's filter null.
        /// </summary>
        public SkillFilterBase targetFilter;

        public override ModificatorBase Create()
        {
            return new Modificator(this);
        }

        /// <summary>
        /// Loads the source and destination effect resources one after another, and calls the base
        /// OnLoad only after the sequence ends, so base loading follows these views.
        /// </summary>
        public override void OnLoad(Action callback)
        {
            Action onComplete = delegate { base.OnLoad(callback); };
            // Counts the items the sequence has reached: 1 is the source effect and 2 the
            // destination effect. The success callback reads it to pick the view to fill.
            int ind = 0;
            ResourceAuto[] collection = new ResourceAuto[2]
                { sourcePointEffectResource, destinationPointEffectResource };
            ME.Utilities.CallInSequence(onComplete, true, delegate(ResourceAuto item, Action c)
            {
                tempResource = item;
                ++ind;
                this.LoadRefCounter(delegate(SkillVisualEffect asset)
                {
                    switch (ind)
                    {
                        case 1:
                            // An existing view is kept, so a repeated load doesn't instantiate a
                            // second copy.
                            if (sourcePointEffectView == null)
                            {
                                sourcePointEffectView = asset.Instantiate();
                                sourcePointEffectView.gameObject.SetActive(false);
                            }
                            break;
                        case 2:
                            if (destinationPointEffectView == null)
                            {
                                destinationPointEffectView = asset.Instantiate();
                                destinationPointEffectView.gameObject.SetActive(false);
                            }
                            break;
                    }

                    tempResource = null;
                    if (c != null)
                        c();
                }, delegate
                {
                    // On a failed load the view stays null and the sequence still moves on.
                    tempResource = null;
                    if (c != null)
                        c();
                }, true);
            }, collection);
        }

        /// <summary>
        /// Clears each view's pool before destroying it and drops both references, so a later
        /// OnLoad instantiates fresh views.
        /// </summary>
        public override void OnUnload()
        {
            base.OnUnload();
            if (sourcePointEffectView != null)
            {
                sourcePointEffectView.ClearPool();
                sourcePointEffectView.Destroy();
            }
            if (destinationPointEffectView != null)
            {
                destinationPointEffectView.ClearPool();
                destinationPointEffectView.Destroy();
            }
            sourcePointEffectView = null;
            destinationPointEffectView = null;
        }

        /// <summary>
        /// Releases the resource references once the views exist; the instantiated views are
        /// destroyed only in OnUnload.
        /// </summary>
        public override void OnLoadLate()
        {
            base.OnLoadLate();
            WindowSystemResources.Unload(this, sourcePointEffectResource, false);
            WindowSystemResources.Unload(this, destinationPointEffectResource, false);
        }

        public void Validate()
        {
        }

        /// <summary>
        /// Serves the IResourceReference side of LoadRefCounter; it returns null outside a load.
        /// </summary>
        public ResourceBase GetResource()
        {
            return tempResource;
        }

        /// <summary>
        /// Running state for one teleport: units still owed by the source (unitsCount), units taken
        /// but not yet delivered (collectedCount), the phase timers and the per-second rates
        /// derived from them.
        /// </summary>
        public class Modificator : PointsModificatorBase
        {
            public Modificator(PointsTeleport info) : base(info)
            {
                this.info = info;
                filter = this.info.targetFilter as SkillPointsFilter;
            }

            public PointsTeleport info { get; private set; }
            public bool used { get; private set; }
            public float grabTimer { get; private set; }
            public float grabToFillAwaitTimer { get; private set; }
            public float fillTimer { get; private set; }
            public float grabVelocity { get; private set; }
            public float fillVelocity { get; private set; }
            public PointInfo sourcePoint { get; private set; }
            public PointInfo destinationPoint { get; private set; }
            public float unitsCount { get; private set; }
            public float collectedCount { get; private set; }
            /// <summary>
            /// Holds the fractional part of grabbed units between ticks, because Allocate takes
            /// whole units. Only the integer part is taken each time it reaches 1.
            /// </summary>
            private float collectedAccumulator;
            public bool isGrabComplete { get; private set; }
            public bool isFilling { get; private set; }
            /// <summary>
            /// Swapping is allowed only until the grab phase is complete.
            /// </summary>
            public override bool canBeSwapped => !isGrabComplete;
            public readonly SkillPointsFilter filter;

            private Player pointOwner;

            public override bool canBeDestroyedByPoint
            {
                get
                {
                    if (!base.canBeDestroyedByPoint)
                        return false;

                    // Once Use has run, the point can no longer destroy this modificator.
                    return !used;
                }
            }

            public override bool OnActivate(IEnumerable<IModifiable> modifiable)
            {
                // Arms a 0.1 second pause that UpdateGrabToFillDelay spends between the grab and
                // fill phases.
                grabToFillAwaitTimer = 0.1f;
                return base.OnActivate(modifiable);
            }

            /// <summary>
            /// Starts the transfer. Example with useMovePercent off, intValue 10, grab 2 s and fill
            /// 5 s: unitsCount is 10, grabVelocity 5 per second and fillVelocity 2 per second.
            /// pointOwner is recorded so UpdateGrab can stop when the source changes hands. Always
            /// returns true.
            /// </summary>
            public bool Use(PointInfo source, PointInfo destination, int intValue)
            {
                used = true;
                grabTimer = info.grabUnitsDuration.Get();
                fillTimer = info.fillUnitsDuration.Get();
                unitsCount = GetUnitsCount(source, intValue);
                pointOwner = source.GetOwner();

                // With no duration at all the units go straight across: the destination receives
                // exactly what Allocate returned from the source, and the modificator ends.
                if (grabTimer + fillTimer <= 0f)
                {
                    intValue = source.Allocate((int) unitsCount);
                    destination.baseModule.Add(intValue);
                    skillElement.Deactivate(this);
                }
                else
                {
                    this.sourcePoint = source;
                    this.destinationPoint = destination;
                    // Instant grab with a timed fill: all units are taken now, and UpdateGrab
                    // marks the grab complete on the first tick.
                    if (grabTimer <= 0f)
                    {
                        StopVisualEffects();
                        collectedCount = source.Allocate((int) unitsCount);
                    }
                    else
                    {
                        if (info.sourcePointEffectView != null)
                            StartVisualEffects(new PointInfo[1] {this.sourcePoint}, info.sourcePointEffectView);
                        grabVelocity = unitsCount / grabTimer;
                    }

                    // With a zero fill duration, fillVelocity stays unset and StartFilling
                    // delivers everything at once instead.
                    if (fillTimer > 0f)
                        fillVelocity = unitsCount / fillTimer;
                }

                return true;
            }

            /// <summary>
            /// Returns true while the pause set in OnActivate is still running, which holds
            /// AdvanceTick back from the fill phase.
            /// </summary>
            private bool UpdateGrabToFillDelay(float deltaTime)
            {
                if (grabToFillAwaitTimer <= 0f)
                    return false;
                grabToFillAwaitTimer -= deltaTime;
                return true;
            }

            /// <summary>
            /// Phases run in strict order each tick, and a phase that returns true consumes the
            /// tick. When grab, pause and fill all return false, the transfer is over and the
            /// modificator deactivates.
            /// </summary>
            public override void AdvanceTick(float deltaTime)
            {
                base.AdvanceTick(deltaTime);
                if (!used)
                    return;
                if (UpdateGrab(deltaTime))
                    return;
                if (UpdateGrabToFillDelay(deltaTime))
                    return;
                if (UpdateFill(deltaTime))
                    return;
                skillElement.Deactivate(this);
            }

            /// <summary>
            /// Without a points filter every test fails, which makes both phases end the skill.
            /// </summary>
            public bool TestPoint(PointInfo point, bool checkExclude = true)
            {
                if (filter == null)
                    return false;
                return filter.TestPoint(point, skillElement.owner, skillElement, checkExclude);
            }

            /// <summary>
            /// Returns true while grabbing continues. Example: grabVelocity 5 with deltaTime 0.1
            /// adds 0.5 per tick, so one unit is allocated every second tick.
            /// </summary>
            private bool UpdateGrab(float deltaTime)
            {
                if (isGrabComplete)
                    return false;
                if (grabTimer <= 0f || unitsCount <= 0f)
                {
                    isGrabComplete = true;
                    return false;
                }

                // If the source has changed owner since Use, grabbing stops and whatever was
                // collected so far goes to the fill phase.
                if (sourcePoint.GetOwner() != pointOwner)
                {
                    isGrabComplete = true;
                    StartFilling();
                    return false;
                }

                // A destination that no longer passes the filter ends the skill.
                if (!TestPoint(destinationPoint, false))
                {
                    skillElement.Deactivate(this);
                    return false;
                }

                grabTimer -= deltaTime;
                // Capped by unitsCount so that one long frame cannot request more than is still
                // owed.
                float value = Mathf.Min(deltaTime * grabVelocity, unitsCount);
                collectedAccumulator += value;

                if (collectedAccumulator >= 1)
                {
                    var collectedInt = (int) collectedAccumulator;
                    collectedAccumulator -= collectedInt;
                    // Both counters move by the amount Allocate returns rather than the amount
                    // requested.
                    var result = sourcePoint.Allocate(collectedInt);
                    collectedCount += result;
                    unitsCount -= result;
                }

                if (grabTimer <= 0f)
                {
                    // Whole units still owed when the grab ends are taken from the source in one
                    // step and added to the collected count.
                    if (unitsCount >= 1f)
                    {
                        var rest = sourcePoint.Allocate((int) unitsCount);
                        collectedCount += rest;
                        unitsCount -= rest;
                    }
                    StartFilling();
                }

                return true;
            }

            /// <summary>
            /// Ends the grab. It hides the source effect, then either delivers everything at once
            /// when there is no fill time, or moves this modificator from the source to the
            /// destination.
            /// </summary>
            private bool StartFilling()
            {
                StopVisualEffects();

                if (fillTimer <= 0f)
                {
                    destinationPoint.baseModule.Add(collectedCount);
                    skillElement.Deactivate(this);
                    return true;
                }

                // Without a destination effect the modificator stays attached to its points, and
                // UpdateFill simply adds units over time.
                if (info.destinationPointEffectView != null)
                {
                    OnRemoveFromPoint(sourcePoint);
                    points.Remove(sourcePoint);

                    // Another teleport already filling the same destination absorbs this one.
                    // Example: 6 units with 2 s left plus 4 units with 3 s gives 10 units over 5
                    // s, 2 per second. This one then deactivates.
                    var fillingModificator = destinationPoint.GetFirstOrDefaultModificator<Modificator>(x => x.isFilling == true);
                    if (fillingModificator != null)
                    {
                        float collectedCount = fillingModificator.collectedCount + this.collectedCount;
                        float fillTimer = fillingModificator.fillTimer + this.fillTimer;
                        float fillVelocity = collectedCount / fillTimer;
                        fillingModificator.collectedCount = collectedCount;
                        fillingModificator.fillTimer = fillTimer;
                        fillingModificator.fillVelocity = fillVelocity;

                        skillElement.Deactivate(this);
                    }
                    else
                    {
                        // Marked as filling so that later teleports to this destination can merge
                        // into it.
                        isFilling = true;
                        StartVisualEffects(new PointInfo[1] {destinationPoint}, info.destinationPointEffectView);
                        OnAddToPoint(destinationPoint);
                        points.Add(destinationPoint);
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns true while filling continues. Running out of time or collected units returns
            /// false, so AdvanceTick deactivates. Each tick adds fillVelocity times deltaTime,
            /// capped by what is left.
            /// </summary>
            private bool UpdateFill(float deltaTime)
            {
                if (fillTimer <= 0f || collectedCount <= 0f)
                    return false;
                // Returning true here stops AdvanceTick from deactivating a second time in the
                // same tick.
                if (!TestPoint(destinationPoint, false))
                {
                    skillElement.Deactivate(this);
                    return true;
                }

                if (fillTimer > 0f)
                {
                    fillTimer -= deltaTime;
                    var allocate = Mathf.Min(fillVelocity * deltaTime, collectedCount);
                    collectedCount -= allocate;
                    destinationPoint.baseModule.Add(allocate);
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Copies the transfer state, including the private accumulator, owner and pause timer,
            /// so the clone continues in the same phase.
            /// </summary>
            public override ModificatorBase Clone()
            {
                var result = base.Clone() as Modificator;
                if (result == null) return null;
                result.info = info;
                result.used = used;
                result.grabTimer = grabTimer;
                result.fillTimer = fillTimer;
                result.grabVelocity = grabVelocity;
                result.fillVelocity = fillVelocity;
                result.sourcePoint = sourcePoint;
                result.destinationPoint = destinationPoint;
                result.unitsCount = unitsCount;
                result.collectedCount = collectedCount;
                result.collectedAccumulator = collectedAccumulator;
                result.isGrabComplete = isGrabComplete;
                result.isFilling = isFilling;
                result.pointOwner = pointOwner;
                result.grabToFillAwaitTimer = grabToFillAwaitTimer;
                return result;
            }

            /// <summary>
            /// With useMovePercent off, the caller's value is used as is. Otherwise the share is
            /// truncated and capped at the point's own value: a value of 57 at 30 percent gives 17,
            /// and at 150 percent 85 is capped to 57.
            /// </summary>
            public int GetUnitsCount(PointInfo pointInfo, int intValue)
            {
                if (!info.useMovePercent.Get()) return intValue;
                intValue = (int) (pointInfo.GetValue() * info.movePercent.Get() / 100);
                intValue = Mathf.Min(intValue, (int) pointInfo.GetValue());
                return intValue;
            }
        }
    }
}
