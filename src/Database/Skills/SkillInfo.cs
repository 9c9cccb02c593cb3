/*
 * Describes a skill as cost data plus an array of items. Each item pairs a start-conditioned
 * element with a timeout that keeps driving another element over time. Activate, Deactivate and
 * UpdateValues fan out to every item and combine the results, while the SkillItem passed in
 * supplies elapsed time and moving state. Conditions gate elements in two ways: by comparing an
 * element's value against a threshold, and by detecting when elapsed time crosses a period
 * boundary. Timeout elements receive elapsed time divided by the timeout time as their progress,
 * except in the Move phase, where progress is fixed at 1.
 */
using System;
using System.Linq;
using UnityEngine;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Scene;

namespace BRINOLIO.Database.Skills {
    using UnityEngine.UI.Windows.Components;
    using UI = UnityEngine.UI;
    
    public class SkillInfo : DatabaseServerMonoItemInfo<SkillInfo> {

        [Serializable]
        public class Condition {

            [Serializable]
            public class BaseValidator {

                [Header("Base")]
                public bool active;

                /// <summary>
                /// An inactive validator accepts everything, so a Condition whose validators are
                /// left inactive always passes.
                /// </summary>
                public virtual bool IsValid(SkillInfoElementBase element, SkillItem skillItem) {
                    if (this.active == false) return true;
                    return this.IsValid_INTERNAL(element, skillItem);
                }

                protected virtual bool IsValid_INTERNAL(SkillInfoElementBase element, SkillItem skillItem) {
                    return true;
                }

                public virtual bool IsValid(float value, SkillItem skillItem) {
                    if (this.active == false) return true;
                    return this.IsValid_INTERNAL(value, skillItem);
                }

                protected virtual bool IsValid_INTERNAL(float value, SkillItem skillItem) {
                    return true;
                }

            }

            [Serializable]
            public class TimeValidator : BaseValidator {

                [Header("Time Validation")]
                public float every;

                /// <summary>
                /// Returns true on the tick where elapsed time crosses a multiple of every. With
                /// every 0.5, lastTime 0.4 gives 0 and currentTime 0.6 gives 1, so the check
                /// passes.
                /// </summary>
                protected override bool IsValid_INTERNAL(SkillInfoElementBase element, SkillItem skillItem) {
                    
                    var curEvery = Mathf.FloorToInt(skillItem.currentTime / every);
                    var lastEvery = Mathf.FloorToInt(skillItem.lastTime / every);

                    return curEvery != lastEvery;

                }

            }

            [Serializable]
            public class ValueValidator : BaseValidator {

                [Header("Value Validation")]
                public Type type;

                public float value;

                /// <summary>
                /// Flags combine: the check passes if any selected comparison holds, and Any (no
                /// bits) accepts every value.
                /// </summary>
                [Flags]
                public enum Type : byte {

                    Any = 0,

                    More = 1 << 0,
                    Less = 1 << 1,
                    Equals = 1 << 2,

                    MoreAndEquals = More | Equals,
                    LessAndEquals = Less | Equals,

                }

                protected override bool IsValid_INTERNAL(SkillInfoElementBase element, SkillItem skillItem) {
                    return this.IsValid_INTERNAL(element.GetValue(), skillItem);
                }

                protected override bool IsValid_INTERNAL(float value, SkillItem skillItem) {
                    
                    // With MoreAndEquals and value 3, an input of 3 passes through equals, 4
                    // passes through more, and 2 fails.
                    if (this.type == Type.Any) return true;
                    
                    var more = false;
                    var less = false;
                    var equals = false;

                    if ((this.type & Type.More) == Type.More) {

                        more = (value > this.value);

                    }

                    if ((this.type & Type.Less) == Type.Less) {
                        
                        less = (value < this.value);

                    }

                    if ((this.type & Type.Equals) == Type.Equals) {
                        
                        equals = (value == this.value);

                    }
                    
                    return (
                           more || 
                           less || 
                           equals
                           );

                }

            }

            public ValueValidator valueValidator = new ValueValidator();
            public TimeValidator timeValidator = new TimeValidator();

            /// <summary>
            /// Both validators must accept. The float overload below checks only the value
            /// validator, because a bare number carries no time pair.
            /// </summary>
            public bool IsValid(SkillInfoElementBase element, SkillItem skillItem) {
                return (this.valueValidator.IsValid(element, skillItem) &&
                        this.timeValidator.IsValid(element, skillItem));
            }

            public bool IsValid(float value, SkillItem skillItem) {
                return this.valueValidator.IsValid(value, skillItem);
            }

        }

        [Serializable]
        public class Timeout {

            [Header("Base")]
            public bool active = false;

            [Header("Value")]
            public float time;

            [Header("Update Condition (Every frame)")]
            public Condition condition;

            [TimeoutUpdate]
            public SkillInfoElementBase element;

            [Header("Begin/End Elements")]
            public SkillInfoElementBase onBegin;
            public SkillInfoElementBase onEnd;

            /// <summary>
            /// A negative time means no limit. Otherwise the timeout holds while the given elapsed
            /// time has not passed time. An inactive timeout never holds.
            /// </summary>
            public bool IsValid(float time) {

                if (this.active == false) return false;

                return (this.time < 0f || this.time >= time);

            }

            public void Update(Battle battle, SkillItem skillItem) {

                if (this.active == false) return;
                if (this.element == null) return;

                // The element is first set up with full progress so the condition can read its
                // value for the current skill item.
                this.element.Setup(battle, skillItem, 1f, 1f);

                // During Move the element fires regardless of the condition.
                if (skillItem.GetMovingState() == SkillItem.MovingState.Move ||
                    this.condition.IsValid(this.element, skillItem) == true) {

                    // Progress is elapsed time over timeout time, e.g. currentTime 1.5 with time 3
                    // gives 0.5. During Move both fractions are 1.
                    var progress = skillItem.GetMovingState() != SkillItem.MovingState.Move ? (skillItem.currentTime / this.time) : 1f;
                    var lastProgress = skillItem.GetMovingState() != SkillItem.MovingState.Move ? (skillItem.lastTime / this.time) : 1f;
                    
                    this.element.Setup(battle, skillItem, progress, lastProgress);
                    this.element.Activate();

                } 

            }

            /// <summary>
            /// Returns true whenever onBegin is assigned, even when Call skips activating it
            /// because the timeout is inactive.
            /// </summary>
            public bool OnBegin(Battle battle, SkillItem skillItem) {

                if (this.onBegin != null) {
                    this.Call(this.onBegin, battle, skillItem, (SkillInfoElementBase item) => {
                        item.Activate();
                    });
                    return true;
                }

                return false;

            } 

            public void OnEnd(Battle battle, SkillItem skillItem) {

                this.Call(this.onEnd, battle, skillItem, (SkillInfoElementBase item) => {
                    item.Activate();
                });

            }

            /// <summary>
            /// Shared gate for OnBegin and OnEnd: an inactive timeout or a missing element skips
            /// the callback entirely.
            /// </summary>
            private void Call(SkillInfoElementBase element, Battle battle, SkillItem skillItem, Action<SkillInfoElementBase> callback) {
                
                if (this.active == false) return;

                if (element != null) {

                    element.SetBattle(battle);
                    element.Setup(battle, skillItem, 1f, 1f);
                    callback(element);

                }

            }

        }

        [Serializable]
        public class Item {

            [Header("Begin Condition")]
            public Condition startCondition;
            public SkillInfoElementBase element;

            [Header("Timeout Condition")]
            public Timeout timeout;

            /// <summary>
            /// Returns the raw timeout time, so an unlimited timeout reports a negative number.
            /// </summary>
            public float GetTime() {

                return this.timeout.time;

            }

            /// <summary>
            /// Only the timeout's begin element is deactivated. The return value says whether one
            /// exists.
            /// </summary>
            public bool Deactivate(Battle battle, SkillItem skillItem) {

                if (this.timeout.onBegin == null) return false;

                this.timeout.onBegin.SetBattle(battle);
                this.timeout.onBegin.Setup(battle, skillItem, 1f, 1f);
                this.timeout.onBegin.Deactivate();

                return true;

            }

            public bool Activate(Battle battle, SkillItem skillItem) {

                // The begin element fires before the start-conditioned element, and its result is
                // kept for the fallback return.
                var hasTimeoutOnBegin = this.timeout.OnBegin(battle, skillItem);

                if (skillItem.GetMovingState() == SkillItem.MovingState.Move) {

                    this.timeout.Update(battle, skillItem);

                }

                if (this.element != null) {

                    this.element.Setup(battle, skillItem, 1f, 1f);

                    // A passing start condition ends the call here, so the result reflects the
                    // element and not the timeout.
                    if (this.startCondition.IsValid(this.element, skillItem) == true) {

                        this.element.Activate();
                        return true;

                    }
                    
                }

                // IsValid(0f) passes for any active timeout with a numeric time. The item
                // therefore counts as activated whenever it has a begin element or an active
                // timeout.
                return hasTimeoutOnBegin || this.timeout.IsValid(0f);

            }

            /// <summary>
            /// Returns false while the timeout still runs and true once the item is done. During
            /// Move the timeout is driven and the item finishes in the same call. Outside Move, an
            /// expired or inactive timeout fires OnEnd. An item already done fires OnEnd again on
            /// each later call made while other items still run.
            /// </summary>
            public bool Update(float timeSinceActivate, Battle battle, SkillItem skillItem) {

                if (skillItem.GetMovingState() == SkillItem.MovingState.Move) {

                    this.timeout.Update(battle, skillItem);

                } else if (this.timeout.IsValid(timeSinceActivate) == true) {

                    this.timeout.Update(battle, skillItem);
                    return false;

                }

                this.timeout.OnEnd(battle, skillItem);
                
                return true;

            }

        }

        public enum ActivateCondition : byte {

            OnClick,
            OnClickWithWorldPoint,
            Always

        }

        [Header("Cost")]
        public int requiredHeroLevel;
        public float cooldown;
        public int cardCost;

        [Header("Activate Condition")]
        public ActivateCondition activateCondition;
        
        [Header("Hero Visual Effect")]
        public SkillVisualEffect onUseHeroEffects;
        
        [Header("Elements")]
        public Item[] items;

        [Header("SFX")]
        public UI.Windows.Audio.Component sfxOnUse = new UI.Windows.Audio.Component();

        /// <summary>
        /// Returns the longest timeout among the items. Starting at 0 means negative (unlimited)
        /// times and an empty array both yield 0; e.g. times 2, -1 and 5 give 5.
        /// </summary>
        public float GetTime() {

            var time = 0f;
            for (int i = 0; i < this.items.Length; ++i) {
                time = Mathf.Max(time, this.items[i].GetTime());
            }
            return time;

        }

        /// <summary>
        /// Builds rich text from the title, description, cooldown and activation type. Passive
        /// (Always) skills omit the cooldown text but keep its line break.
        /// </summary>
        public string GetFullText(int size = 30) {

            var desc = string.Empty;

            var active = string.Empty;
            if (this.activateCondition == ActivateCondition.Always) {
                active = "Passive";
            } else if (this.activateCondition == ActivateCondition.OnClick) {
                active = "Active";
            }
            if (this.activateCondition == ActivateCondition.OnClickWithWorldPoint) {
                active = "Active (with world point)";
            }
            
            var nl = Environment.NewLine;
            // The placeholders are filled in order by string.Format: title, description, formatted
            // cooldown, then the activation label.
            desc = "<color=white><size=" + size.ToString() + ">{0}</size></color>" + nl + nl + 
                   "{1}" + nl + nl + 
                   (this.activateCondition != ActivateCondition.Always ? "<color=yellow>Cooldown: {2}</color>" : string.Empty) + nl +
                   "<color=cyan>Type: {3}</color>";

            return string.Format(desc, 
                                 this.title,
                                 this.description,
                                 TextComponent.FormatValue((double)this.cooldown, TextValueFormat.DYNAMIC_TIME),
                                 active);

        }

        public bool Deactivate(Battle battle, SkillItem skillItem) {

            // Every item is run rather than stopping at the first success. The result is true if
            // any item had a begin element to deactivate.
            var wasInvoked = false;

            foreach (var item in items) {

                var result = item.Deactivate(battle, skillItem);
                if (wasInvoked == false) {
                    wasInvoked = result;
                }

            }

            return wasInvoked;

        }

        public bool Activate(Battle battle, SkillItem skillItem) {

            // Every item is activated, even after one succeeds. The result is true if any item
            // reported activation, and false for an empty array.
            var isValid = false;

            foreach (var item in items) {

                var result = item.Activate(battle, skillItem);
                if (isValid == false) {
                    isValid = result;
                }

            }

            return isValid;

        }

        public bool UpdateValues(float timeSinceActivate, Battle battle, SkillItem skillItem) {

            // &= does not short-circuit, so every item is updated on every call. The skill is
            // finished only when all items report finished, and an empty array counts as finished.
            var finished = true;

            foreach (var item in items) {
                
                finished &= item.Update(timeSinceActivate, battle, skillItem);

            }

            return finished;

        }

    }
}
