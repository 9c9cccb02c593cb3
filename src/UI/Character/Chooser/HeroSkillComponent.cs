/*
 * Shows one skill slot button on the hero HUD and turns the player's input on it into skill
 * callbacks. Init binds the slot to a SkillItem, a hero and a slot index, sets a hot key for slots
 * 0 to 3, and stores the press-down and use callbacks that the owning list supplies. Each frame
 * the list calls UpdateInfo(Player), which clamps cooldown progress into the fills and works out
 * readiness from slot enablement, cooldown and energy. It plays a sound when readiness goes from
 * false to true and switches the enabled look. A non-touch click fires the use callback; a
 * one-finger drag moves the icon inside the HUD bottom panel, and on release it reports a cancel
 * or an end depending on where it was dropped.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Managers;
using BRINOLIO.UI.Gameplay.HUD;
using BRINOLIO.UI.Input;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Character.Chooser
{
    public class HeroSkillComponent : ButtonWithTipComponent<SkillTipWindowType>, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        [Header("Component")]
        public ProgressComponent fill;
        public IconSize iconSize;
        public Image cooldownIcon;
        public Image cooldownBorder;
        public LinkerComponent hotKeyLinker;
        /// <summary>
        /// Filled from hotKeyLinker in OnInit; it stays null without a linker, and Init then skips
        /// all hot-key setup.
        /// </summary>
        private InputHotKeyComponent hotKey;
        public GameObject choosedContainer;
        public GameObject readyContainer;
        public GameObject notReadyContainer;
        public GameObject readyToUseContainer;
        public ParticleSystem onClick;
        public ParticleSystem onUse;
        /// <summary>
        /// Init overwrites this with the index the list gives. It chooses the hot-key action and
        /// goes out with every callback to the list.
        /// </summary>
        public int slotIndex;
        /// <summary>
        /// When true, Init wires no button click or hot key, and UpdateInfo plays no ready sound.
        /// </summary>
        public bool isEnemy;
        public WindowComponent listSource;
        public Animator onSkillUsed;
        /// <summary>
        /// False makes all three drag handlers return at once.
        /// </summary>
        public bool draggable = true;
        private readonly OnUse callbackOnUse = new OnUse();
        private readonly DragSkill onSkillBeginDrag = new DragSkill();
        private readonly DragSkill onSkillDrag = new DragSkill();
        private readonly DragSkill onSkillEndDrag = new DragSkill();
        private readonly DragSkill onSkillCancelDrag = new DragSkill();
        private readonly OnPressDownEvent onPressDown = new OnPressDownEvent();
        /// <summary>
        /// Move does nothing unless this is true.
        /// </summary>
        private bool opened;
        private bool choosed;
        private HeroInfo heroInfo;
        private SkillItem _skillItem;
        private SkillData _skillData;
        private bool changeOnShowBegin;
        private RectTransform bottomPanelTransform;
        private Camera containerCamera;
        /// <summary>
        /// Readiness from the previous UpdateInfo, saved before the charge check. It detects the
        /// not-ready-to-ready edge for the sound, and OnBeginDrag refuses to drag while it is
        /// false.
        /// </summary>
        private bool lastIsReady = false;
        /// <summary>
        /// Time.frameCount of the last Move that was accepted. A second Move in the same frame is
        /// dropped, so one input cannot step the selection twice.
        /// </summary>
        private int selectedFramesCount;
        private HeroSkillItemComponent currentSelected;

        public override void OnParametersPass(SkillTipWindowType window)
        {
            // The tip window gets the hero and this slot index, not the SkillData.
            window.OnParametersPass(heroInfo, slotIndex);
        }

        private SkillItem skillItem { get { return _skillItem; } set { _skillItem = value; } }
        private SkillData skillData { get { return _skillData; } set { _skillData = value; } }

        public override void OnInit()
        {
            base.OnInit();

            // Added here and removed in OnDeinit. The two must stay paired or the static event
            // keeps calling this component.
            WindowSystemInput.onPointerDown.AddListener(OnPressDown);
            if (hotKeyLinker != null) {
                hotKeyLinker.Get(ref hotKey);
            }
        }

        public override void OnDeinit(Action callback)
        {
            base.OnDeinit(callback);

            listSource = null;
            onSkillUsed = null;
            fill = null;
            cooldownIcon = null;
            cooldownBorder = null;
            hotKeyLinker = null;
            hotKey = null;
            choosedContainer = null;
            readyContainer = null;
            notReadyContainer = null;
            readyToUseContainer = null;
            onClick = null;
            onUse = null;
            WindowSystemInput.onPointerDown.RemoveListener(OnPressDown);
            heroInfo = null;
            this.skillItem = null;
            this.skillData = null;
            // Clearing the events stops the list's callbacks from running after teardown.
            this.onPressDown.RemoveAllListeners();
            this.callbackOnUse.RemoveAllListeners();
            this.onSkillBeginDrag.RemoveAllListeners();
            this.onSkillDrag.RemoveAllListeners();
            this.onSkillEndDrag.RemoveAllListeners();
            this.onSkillCancelDrag.RemoveAllListeners();
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // When SetInfo asked to defer, the icon refresh runs here, as the component is shown.
            if (this.changeOnShowBegin) this.UpdateInfo();
        }

        public void OnSkillUsed()
        {
            // Stops the particles that Toggle started and plays the use feedback instead.
            if (this.onSkillUsed != null) this.onSkillUsed.Play("SkillUse");
            if (this.onClick != null) this.onClick.Stop();
            if (this.onUse != null) this.onUse.Play();
        }

        public void OnSkillCancel()
        {
            if (this.onClick != null) this.onClick.Stop();
        }

        public SkillData GetInfo()
        {
            // Reads the item's data rather than the skillData field, so after SetInfo(SkillData)
            // alone the two can differ.
            return this.skillItem.skillData;
        }

        /// <summary>
        /// Screen position from the latest drag event. The list's drag handlers read it when
        /// forwarding the event.
        /// </summary>
        public Vector2 dragPosition { get; private set; }
        /// <summary>
        /// Set only once OnBeginDrag has passed every check; OnDrag and OnEndDrag ignore events
        /// while it is false.
        /// </summary>
        public bool isDragStarted { get; private set; }

        private void InitBottomPanelTransform()
        {
            // Takes the HUD's effect camera and the RectTransform of its Tag3 layout container.
            // OnDrag maps the pointer into that rect, and OnEndDrag tests the drop point against
            // it.
            var window = this.GetWindow<HUDScreen>();
            containerCamera = window.effectCamera;
            var container = GetWindow<HUDScreen>().GetLayoutContainer(LayoutTag.Tag3);
            bottomPanelTransform = container.transform as RectTransform;
        }

        public void InitDragCallbacks(System.Action<HeroSkillComponent> beginDrag,
            System.Action<HeroSkillComponent> drag,
            System.Action<HeroSkillComponent> endDrag,
            System.Action<HeroSkillComponent> cancelDrag)
        {
            this.onSkillBeginDrag.AddListener(beginDrag);
            this.onSkillDrag.AddListener(drag);
            this.onSkillEndDrag.AddListener(endDrag);
            this.onSkillCancelDrag.AddListener(cancelDrag);
            // OnBeginDrag runs this again, so the camera and rect are fetched fresh for each drag.
            InitBottomPanelTransform();
        }

        public void Init(int slotIndex, SkillItem skillItem, HeroInfo heroInfo, System.Action onPressDown, System.Action<HeroSkillComponent, bool> callback)
        {
            ME.WeakReferenceInfo.Register(this);
            this.heroInfo = heroInfo;
            this.skillItem = skillItem;
            this.skillData = skillItem.skillData;
            this.slotIndex = slotIndex;
            this.onPressDown.AddListener(onPressDown);
            this.callbackOnUse.AddListener(callback);
            if (isEnemy == false)
            {
                // Clicking the button runs Toggle.
                if (button != null) SetCallback(this.Toggle);
                if (hotKey != null) {
                    // Slots 0 to 3 map to SelectSlot1 to SelectSlot4; any other index leaves the
                    // action unchanged.
                    switch (slotIndex) {
                        case 0: hotKey.action = BRINOLIO.Database.Input.Action.SelectSlot1; break;
                        case 1: hotKey.action = BRINOLIO.Database.Input.Action.SelectSlot2; break;
                        case 2: hotKey.action = BRINOLIO.Database.Input.Action.SelectSlot3; break;
                        case 3: hotKey.action = BRINOLIO.Database.Input.Action.SelectSlot4; break;
                    }

                    // Looks up the joystick button bound to that action in game mode, writes it
                    // into the hot key, then redraws the hot-key icon.
                    JoystickInputModule.instance.inputConfig.GetJoystickButton(hotKey.action, Database.Input.Mode.game, ref hotKey.joystickButton);
                    hotKey.UpdateIcon();
                }
            }

            this.UpdateSkillImages();
            this.RefreshItems();
            this.SetState(false);
        }

        /// <summary>
        /// Returns the icon of the skill behind a PlayersSilence modificator on the player. It
        /// returns null when there is no player or no such modificator, so UpdateSkillImages falls
        /// back to this slot's own icon.
        /// </summary>
        private Sprite GetSilenceIcon(Player player = null) {
            if (player == null) {
                return null;
            }

            var modificator = player.GetFirstOrDefaultModificator<BRINOLIO.Database.EnergySkills.Modificators.PlayersSilence.Modificator>();
            if (modificator == null) {
                return null;
            }

            Sprite sprite = modificator.skillElement.skillItem.skillData.GetIcon(this.iconSize);

            return sprite;
        }

        public void UpdateSkillImages(Player player = null) {
            // The silence icon wins over the slot's own icon, and every image gets the same
            // sprite.
            Sprite sprite = this.GetSilenceIcon(player) ?? this.skillData.GetIcon(this.iconSize);
            foreach (var img in this.images) {
                img.sprite = sprite;
            }
        }

        /// <summary>
        /// This overload also replaces skillItem, which changes what GetInfo and UpdateInfo(Player)
        /// read; the SkillData overload only swaps the displayed data.
        /// </summary>
        public void SetInfo(SkillItem skillItem, bool changeOnShowBegin = false)
        {
            this.skillItem = skillItem;
            this.SetInfo(skillItem.skillData, changeOnShowBegin);
        }

        public void SetInfo(SkillData skillData, bool changeOnShowBegin = false)
        {
            // True defers UpdateInfo until OnShowBegin; false applies it now.
            this.changeOnShowBegin = changeOnShowBegin;

            this.skillData = skillData;
            if (this.changeOnShowBegin == false) this.UpdateInfo();
        }

        private void UpdateInfo()
        {
            this.SetState(false);
            this.SetImage(this.skillData.GetIcon(this.iconSize));
        }

        public string PrepareText()
        {
            // Returns empty text unless the slot is marked chosen.
            if (this.choosed == false) return string.Empty;
            return this.skillData.GetFullText(30);
        }

        public void RefreshItems()
        {
            // Always activates the chosen container.
            this.choosedContainer.SetActive(true);
        }

        public void UpdateInfo(Player owner)
        {
            // Stays true, so the energy test below simply requires IsEnoughEnergy to return true.
            var visible = true;

            // With no item, nothing is updated, including lastIsReady.
            if (this.skillItem == null) return;

            var cooldownProgress = this.skillItem.cooldownProgress;
            // Keeps the fills in range: 1.3 becomes 1 and -0.2 becomes 0, so readiness needs the
            // full 1.0.
            cooldownProgress = Mathf.Clamp01(cooldownProgress);

            // Indexed by the item's own slotIndex, not by this component's field.
            var skillEnabled = owner.enableSkills[this.skillItem.slotIndex];
            // Ready means the slot is enabled, the cooldown is complete and there is enough
            // energy. A cooldown of 0.95 is not ready even with full energy.
            bool isSkillReadyToUseNow = skillEnabled && (cooldownProgress >= 1.0f && this.skillItem.skillData.IsEnoughEnergy(owner) == visible);

            if (this.cooldownIcon != null) this.cooldownIcon.fillAmount = cooldownProgress;
            if (this.cooldownBorder != null) this.cooldownBorder.fillAmount = cooldownProgress;
            if (this.fill != null && this.fill.bar != null) this.fill.bar.value = cooldownProgress;

            // The sound plays only on the player's own side and only on the edge: false last
            // frame, true now. It uses the local player's race sound whoever the owner is.
            if (this.isEnemy == false && lastIsReady == false) {
                if (isSkillReadyToUseNow) {
                    AudioManager.Play(Battle.current.players.me.race.audioSkillReady);
                }
            }
            // Saved before the charge check, so edge detection and the drag permission ignore
            // charges.
            lastIsReady = isSkillReadyToUseNow;

            // In a real match, a local human owner whose hero has 0 charges sees the slot as not
            // ready. The ready container is hidden and the disabled look is applied.
            if (Battle.current.matchingParameters.real && owner.isLocal && owner.isBot == false && SocialUtils.GetActive().GetLocalProfile().GetHeroItem().charges.count <= 0) {
                isSkillReadyToUseNow = false;
            }

            if (this.readyToUseContainer != null) this.readyToUseContainer.SetActive(isSkillReadyToUseNow);

            this.SetEnabledState(isSkillReadyToUseNow);
        }

        /// <summary>
        /// Acts only while opened, only for the item currently selected, and at most once per
        /// frame. It then follows that item's button navigation, and stays put when there is no
        /// neighbour.
        /// </summary>
        public void Move(MoveDirection direction, HeroSkillItemComponent from) {
            if (this.opened == false) { return; }
            if (from != this.currentSelected) {
                return;
            }

            if (Time.frameCount == this.selectedFramesCount) {
                return;
            }

            this.selectedFramesCount = Time.frameCount;

            HeroSkillItemComponent nav = this.currentSelected.GetNavigation(direction);
            if (nav != null) {
                this.MoveSelect(nav);
            }
        }

        /// <summary>
        /// Sends a simulated pointer exit to the current item and forgets it.
        /// </summary>
        public void MoveHide() {
            if (this.currentSelected != null) {
                this.currentSelected.OnPointerExit();
            }

            this.currentSelected = null;
        }

        public void MoveSelect(HeroSkillItemComponent item) {
            // Clears the old item before entering the new one, so only one item shows the hover
            // state.
            this.MoveHide();

            item.OnPointerEnter();
            this.currentSelected = item;
        }

        public void Use()
        {
            // Always passes true; the list's OnUse drops it while any touch is active.
            this.callbackOnUse.Invoke(this, true);
        }

        public void Toggle()
        {
            // Clicks are ignored after touch input; touch works through the drag handlers instead.
            if (JoystickInputModule.lastInputSource == Database.Input.InputSource.Touch) {
                return;
            }
            // Press-down fires before use. The click particles started here are stopped by
            // OnSkillUsed or OnSkillCancel.
            this.onPressDown.Invoke();
            if (this.onClick != null) this.onClick.Play();
            this.Use();
        }

        public void OnPressDown(int id)
        {
        }

        public void SetLostCount(int count)
        {
        }

        /// <summary>
        /// Local position before the drag, restored when it ends.
        /// </summary>
        private Vector2 originPosition;
        public void OnBeginDrag(PointerEventData eventData) {
            if (draggable == false) {
                return;
            }

            // Needs exactly one touch, so mouse drags (touchCount 0) and multi-finger gestures
            // never start a drag.
            if (UnityEngine.Input.touchCount != 1) {
                return;
            }

            // Reset first, so a refused begin leaves OnDrag and OnEndDrag inactive.
            this.isDragStarted = false;
            // A skill that was not ready at the last UpdateInfo cannot be dragged.
            if (this.lastIsReady == false) {
                return;
            }

            InitBottomPanelTransform();

            originPosition = transform.localPosition;

            // Hover is switched off during the drag and back on in OnEndDrag.
            this.SetHoverState(false);
            this.isDragStarted = true;

            dragPosition = eventData.position;
            this.onSkillBeginDrag.Invoke(this);
        }

        public void OnEndDrag(PointerEventData eventData) {
            if (draggable == false) {
                return;
            }

            if (this.isDragStarted == false) return;

            // The icon snaps back to where it started, whatever the outcome.
            transform.localPosition = originPosition;
            dragPosition = eventData.position;
            this.SetHoverState(true);

            // A release inside the bottom panel counts as a cancel; a release outside it counts as
            // an end.
            if (RectTransformUtility.RectangleContainsScreenPoint(bottomPanelTransform, eventData.position, containerCamera)) {
                this.onSkillCancelDrag.Invoke(this);
            } else {
                this.onSkillEndDrag.Invoke(this);
            }

        }

        public void OnDrag(PointerEventData eventData) {
            if (draggable == false) {
                return;
            }

            if (UnityEngine.Input.touchCount != 1) {
                return;
            }

            if (this.isDragStarted == false) return;

            Vector2 pos;
            // Converts the screen point into the bottom panel's local space through the effect
            // camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(bottomPanelTransform, eventData.position, containerCamera, out pos);
            var dltPos = transform.parent.localPosition;
            // Subtracts the parent's x and adds its y. A pointer at (200, 50) with the parent at
            // (120, 30) gives (80, 80).
            transform.localPosition = pos + new Vector2(-dltPos.x, dltPos.y);

            dragPosition = eventData.position;
            this.onSkillDrag.Invoke(this);
        }

        private class OnUse : ME.Events.SimpleEvent<HeroSkillComponent, bool>
        {
        }

        private class DragSkill : ME.Events.SimpleEvent<HeroSkillComponent>
        {
        }

        private class OnPressDownEvent : ME.Events.SimpleEvent
        {
        }
    }
}
