/*
 * Drives one dropped card in the chest-opening list, plus the animator hooks that report when its
 * animation states finish. SetInfo binds the card to its hero and skill and draws its images,
 * count and upgrade badge. A click plays the rotate animation. When the rotate state ends, the
 * progress bar and counter animate from the hero's card count before the drop to the count after
 * it. The three StateMachineBehaviour classes sit on animator states, and each calls its matching
 * CardComponent method once per state entry, when the state first reaches its end.
 */
namespace BRINOLIO.UI.Mobile.Craft.OpenChest.Components {
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using BRINOLIO.Database;
    using BRINOLIO.ServerApi;
    using BRINOLIO.Database.EnergySkills;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
    using System;

    public class CardComponent : ButtonComponent {

        public Animator animator;
        public string triggerState;
        public string indexState;

        public WindowComponent upgradeAvailableContainer;
        public ImageComponent back;
        public ImageComponent front;
        public ProgressComponent progress;
        public TextComponent progressValue;
        public TextComponent cardsCount;
        public ImageComponent skillIcon;
        
        /// <summary>
        /// Written to the animator's integer parameter with each trigger; SetInfo resets it to -1
        /// and nothing in this class changes it afterward.
        /// </summary>
        int currentStateIndex = -1;

        ChestDropResponseTO.CardTO card;
        ProfileHero profileHero;
        SkillData skillInfo;
        int skillIndex;

        public CardComponent() {
            
        }

        public void SetInfo(IProfile profile, ChestDropResponseTO.CardTO card) {

            this.card = card;
            this.currentStateIndex = -1;
            
            // card.skillId is one-based while the hero's skills list and card art are indexed from
            // zero, so skillId 3 gives index 2.
            this.skillIndex = card.skillId - 1;
            this.profileHero = profile.GetHeroItem(card.heroId);
            this.skillInfo = this.profileHero.info.skills[this.skillIndex].GetSkill();

            this.back.SetImage(this.profileHero.info.GetCardBack(this.skillIndex));
            this.front.SetImage(this.profileHero.info.GetCardFront(this.skillIndex));

            this.cardsCount.SetText(string.Format("x{0}", card.count));
            this.skillIcon.SetImage(this.skillInfo.GetIcon(IconSize.Normal));
            
            // The badge shows when the hero as a whole can be upgraded, not only this skill's
            // cards.
            this.upgradeAvailableContainer.ShowHide(this.profileHero.IsUpgradeAvailable());

        }

        public ChestDropResponseTO.CardTO GetCard() {

            return this.card;

        }

        public void DoClick() {
            
            this.PlayRotate();
            
        }

        public void OnAnimationEndOut() {

        }

        public void OnAnimationEndRotate() {

            Debug.Log("item.OnAnimationEndRotate();", this);

            // The hero's card count is taken as already including this drop. So with 12 owned, 5
            // dropped and a cost of 20, the counter starts at 7/20 and counts up to 12/20.
            var removeCardsCount = this.card.count;
            var currentCardsCount = this.profileHero.GetCardsCount(this.skillIndex);
            var max = CraftManager.GetCardsCost(this.profileHero.level);
            // A cost of zero or less has no target, so the hyphen symbol stands in the max
            // position.
            var maxStr = max <= 0 ? TextComponent.GetHyphenSymbol() : max.ToString();
            this.progressValue.SetText(string.Format("{0}/{1}", currentCardsCount - removeCardsCount, maxStr));
            // Earlier tweens tagged with this card are removed so a repeated rotate does not run
            // two counters at once.
            TweenerGlobal.instance.removeTweens(this);
            // The tween value runs from 1 to 0 over the progress bar's duration, so in the example
            // round(5 * value) shrinks and the shown count rises from 7 to 12.
            TweenerGlobal.instance.addTween(this, this.progress.duration, 1f, 0f).tag(this).onUpdate((obj, value) => {

                if (obj == null) return;

                this.progressValue.SetText(string.Format("{0}/{1}", currentCardsCount - Mathf.RoundToInt(removeCardsCount * value), maxStr));

            });
            // If max is zero or less there is no target, and the progress bar is shown full.
            this.progress.SetValue(max <= 0 ? 1f : (float)(currentCardsCount - removeCardsCount) / (float)max, immediately: true);
            // Animates from the value just set instantly, 7/20 = 0.35 in the example, to 12/20 =
            // 0.6, alongside the counter tween.
            this.progress.SetValue(max <= 0 ? 1f : (float)currentCardsCount / (float)max, immediately: false);
            this.progress.Show();
            
        }

        public void OnAnimationEndIn() {

        }

        /// <summary>
        /// PlayIn, PlayRotate and PlayOut send the same trigger and integer, so which animation
        /// plays depends on the animator's current state and transitions.
        /// </summary>
        public void PlayIn() {

            this.animator.SetTrigger(this.triggerState);
            this.animator.SetInteger(this.indexState, this.currentStateIndex);
            
        }

        public void PlayRotate() {

            this.animator.SetTrigger(this.triggerState);
            this.animator.SetInteger(this.indexState, this.currentStateIndex);
            
        }

        public void PlayOut() {

            this.animator.SetTrigger(this.triggerState);
            this.animator.SetInteger(this.indexState, this.currentStateIndex);
            
        }

    }

    public class CardInEndEvent : StateMachineBehaviour {

        /// <summary>
        /// Reset in OnStateEnter and set once normalizedTime reaches 1, so the end callback runs
        /// once per entry instead of on every later frame.
        /// </summary>
        bool fired;

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex) {

            // normalizedTime 1 marks the end of the state's first pass; a looping state passing
            // later multiples does not fire again.
            if (this.fired == false && stateInfo.normalizedTime >= 1f) {

                this.fired = true;
                // The CardComponent must sit on the same GameObject as the Animator; otherwise no
                // callback is made.
                var component = animator.GetComponent<CardComponent>();
                if (component != null) {

                    component.OnAnimationEndIn();

                }

            }

        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex) {

            this.fired = false;

        }

    }

    public class CardOutEndEvent : StateMachineBehaviour {

        /// <summary>
        /// Same once-per-entry latch as in CardInEndEvent, here for the out state.
        /// </summary>
        bool fired;

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex) {

            if (this.fired == false && stateInfo.normalizedTime >= 1f) {

                this.fired = true;
                var component = animator.GetComponent<CardComponent>();
                if (component != null) {

                    component.OnAnimationEndOut();

                }

            }

        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex) {

            this.fired = false;

        }

    }

    public class CardRotateEndEvent : StateMachineBehaviour {

        /// <summary>
        /// Same once-per-entry latch, here for the rotate state.
        /// </summary>
        bool fired;

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex) {

            if (this.fired == false && stateInfo.normalizedTime >= 1f) {

                this.fired = true;
                var component = animator.GetComponent<CardComponent>();
                if (component != null) {

                    // This callback starts the card's progress bar and counter animation.
                    component.OnAnimationEndRotate();

                }

            }

        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex) {

            this.fired = false;

        }

    }

}
