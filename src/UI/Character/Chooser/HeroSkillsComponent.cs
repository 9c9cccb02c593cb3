/*
 * Shows the list of hero skill slots on the HUD for one player. Init subscribes to the owner's
 * unit-lost, skill-used and skill-canceled events and creates one HeroSkillComponent for each
 * non-null hero skill. Each slot reports back through the private handlers, which pass the slot
 * index, SkillData and drag position on to the delegates given to Init and InitDragCallbacks.
 * While a battle is running, Update refreshes the energy bar and every slot each frame. OnDeinit
 * clears the items, removes the owner listeners and drops the delegates.
 */
using System;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI;

namespace BRINOLIO.UI.Character.Chooser
{
    public class HeroSkillsComponent : ListComponent
    {
        public Player owner { get; private set; }

        public ProgressComponent progress;

        private HeroInfo heroInfo;
        private Action<int, SkillData, bool> onUseSkill;
        private Action<int, SkillData, Vector2> onSkillBeginDrag;
        private Action<int, SkillData, Vector2> onSkillDrag;
        private Action<int, SkillData> onSkillCancelDrag;
        private Action<int, SkillData, Vector2> onSkillEndDrag;

        public void Init(Player owner)
        {
            // Passes no use delegate, so taps and clicks reach no handler; drag delegates can
            // still be set.
            this.Init(owner, owner.heroInfo, null);
        }

        /// <summary>
        /// The handlers read these fields when they run, so this can be called before or after
        /// Init.
        /// </summary>
        public void InitDragCallbacks(Action<int, SkillData, Vector2> onSkillBeginDrag,
            Action<int, SkillData, Vector2> onSkillDrag,
            Action<int, SkillData> onSkillCancelDrag,
            Action<int, SkillData, Vector2> onSkillDragComplete)
        {
            this.onSkillBeginDrag = onSkillBeginDrag;
            this.onSkillDrag = onSkillDrag;
            this.onSkillCancelDrag = onSkillCancelDrag;
            this.onSkillEndDrag = onSkillDragComplete;
        }

        void Awake()
        {
            ME.WeakReferenceInfo.Register(this);
        }

        public override void OnDeinit(Action callback)
        {
            base.OnDeinit(callback);

            this.Clear();

            // Owner listeners exist only if Init ran.
            if (this.owner != null) {
                this.owner.onUnitLost.RemoveListener(this.OnUnitLost);
                this.owner.onSkillUsed.RemoveListener(this.OnSkillUsed);
                this.owner.onSkillCanceled.RemoveListener(this.OnSkillCanceled);
            }
            this.onUseSkill = null;
            this.owner = null;
            this.heroInfo = null;
            this.onSkillBeginDrag = null;
            this.onSkillDrag = null;
            this.onSkillCancelDrag = null;
            this.onSkillEndDrag = null;
        }

        public void Init(Player owner, HeroInfo heroInfo, Action<int, SkillData, bool> onUseSkill)
        {
            this.owner = owner;
            this.owner.onUnitLost.AddListener(this.OnUnitLost);
            this.owner.onSkillUsed.AddListener(this.OnSkillUsed);
            this.owner.onSkillCanceled.AddListener(this.OnSkillCanceled);
            this.heroInfo = heroInfo;
            this.onUseSkill = onUseSkill;

            if (this.heroInfo != null)
            {
                // Null skills are skipped both when counting the items and when the callback
                // indexes them.
                var skillContent = this.heroInfo.skills.Where(x => x != null).ToArray();
                // The index is the position in the filtered array and becomes the slot's
                // slotIndex. Skills [A, null, B] give slot 0 for A and slot 1 for B.
                this.SetItems<HeroSkillComponent>(skillContent.Length, (item, index) =>
                {
                    var skillData = skillContent[index].GetSkill();
                    // The runtime item is looked up in the current battle by owner and skill id.
                    var skillItem = Battle.current.skills.FindItem(owner, skillData.id);

                    item.Init(index, skillItem, this.heroInfo, OnPressDown, OnUse);
                    item.InitDragCallbacks(OnSkillBeginDrag, OnSkillDrag, OnSkillEndDrag, OnSkillCancelDrag);
                });
            }
        }

        private void OnSkillBeginDrag(HeroSkillComponent button)
        {
            // Each drag handler returns without doing anything when its delegate is not set.
            if (this.onSkillBeginDrag == null) return;
            this.onSkillBeginDrag.Invoke(button.slotIndex, button.GetInfo(), button.dragPosition);
        }

        private void OnSkillDrag(HeroSkillComponent button)
        {
            if (this.onSkillDrag == null) return;
            this.onSkillDrag.Invoke(button.slotIndex, button.GetInfo(), button.dragPosition);
        }

        private void OnSkillEndDrag(HeroSkillComponent button)
        {
            if (this.onSkillEndDrag == null) return;
            this.onSkillEndDrag.Invoke(button.slotIndex, button.GetInfo(), button.dragPosition);
        }

        private void OnSkillCancelDrag(HeroSkillComponent button)
        {
            if (this.onSkillCancelDrag == null) return;
            // A cancel carries no position.
            this.onSkillCancelDrag.Invoke(button.slotIndex, button.GetInfo());
        }

        private void OnSkillCanceled(Player player, SkillItem skillItem)
        {
            for (int i = 0; i < this.Count(); ++i)
            {
                var item = this.GetItem<HeroSkillComponent>(i);
                // Slots match by SkillData reference against each slot's item data, and every
                // matching slot is notified.
                if (item.GetInfo() == skillItem.skillData)
                {
                    item.OnSkillCancel();
                }
            }
        }

        private void OnSkillUsed(Player player, SkillItem skillItem)
        {
            for (int i = 0; i < this.Count(); ++i)
            {
                var item = this.GetItem<HeroSkillComponent>(i);
                if (item.GetInfo() == skillItem.skillData)
                {
                    item.OnSkillUsed();
                }
            }
        }

        private void OnPressDown()
        {
            // Each slot receives its own index.
            for (int i = 0; i < this.Count(); ++i) this.GetItem<HeroSkillComponent>(i).OnPressDown(i);
        }

        public void OnUse(HeroSkillComponent button, bool use)
        {
            // Any active touch suppresses use, so touch input acts only through the drag
            // callbacks.
            if (UnityEngine.Input.touchCount > 0) {
                return;
            }
            if (this.onUseSkill != null) this.onUseSkill.Invoke(button.slotIndex, button.GetInfo(), use);
        }

        public void SetInfo(SkillItem skillItem, int slotIndex)
        {
        }

        public void RefreshItems(Player player)
        {
            // The bar shows current skill energy over maximum skill energy.
            if (this.progress != null && player != null) this.progress.SetValue(player.skillEnergy / player.maxSkillEnergy, false, null);

            for (int i = 0; i < this.Count(); ++i) {
                HeroSkillComponent item = this.GetItem<HeroSkillComponent>(i);
                item.UpdateInfo(player);
            }
        }

        public void Update()
        {
            // Nothing refreshes unless a battle exists and has started.
            if (Battle.current == null || Battle.current.status != Battle.Status.Started) return;

            if (this.owner != null) this.RefreshItems(this.owner);
        }

        public void OnUnitLost(Player player)
        {
            this.RefreshItems(player);
        }

        public void UpdateSkillImages(Player player) {
            // Passing a player under silence makes each slot show the silencing skill's icon.
            for (int i = 0; i < this.Count(); ++i) {
                HeroSkillComponent item = this.GetItem<HeroSkillComponent>(i);
                item.UpdateSkillImages(player);
            }
        }
    }
}
