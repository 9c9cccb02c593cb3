// Stand-in for Unity UI (UnityEngine.UI): written from the game's calls; not Unity's code.
// Selectables: Button (onClick runs its listeners), Toggle/ToggleGroup, InputField (holds text,
// validates typed characters, raises its events; while focused it takes the stand-in Input's
// typed text), Slider, Scrollbar and ScrollRect (normalized positions from the content's rect).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
}

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        [Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }

        public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = new Color32(255, 255, 255, 255), highlightedColor = new Color32(245, 245, 245, 255),
                    pressedColor = new Color32(200, 200, 200, 255), selectedColor = new Color32(245, 245, 245, 255),
                    disabledColor = new Color32(200, 200, 200, 128), colorMultiplier = 1f, fadeDuration = 0.1f,
                };
            }
        }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    [Serializable]
    public class AnimationTriggers
    {
        public string normalTrigger { get; set; } = "Normal";
        public string highlightedTrigger { get; set; } = "Highlighted";
        public string pressedTrigger { get; set; } = "Pressed";
        public string selectedTrigger { get; set; } = "Selected";
        public string disabledTrigger { get; set; } = "Disabled";
    }

    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }
        protected enum SelectionState { Normal = 0, Highlighted = 1, Pressed = 2, Selected = 3, Disabled = 4 }

        private static readonly List<Selectable> s_Selectables = new List<Selectable>();

        [SerializeField] private Navigation m_Navigation = Navigation.defaultNavigation;
        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] private SpriteState m_SpriteState;
        [SerializeField] private AnimationTriggers m_AnimationTriggers = new AnimationTriggers();
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        private bool m_GroupsAllowInteraction = true;
        private bool isPointerInside, isPointerDown, hasSelection;


        public Navigation navigation { get { return this.m_Navigation; } set { this.m_Navigation = value; } }
        public Transition transition { get { return this.m_Transition; } set { this.m_Transition = value; } }
        public ColorBlock colors { get { return this.m_Colors; } set { this.m_Colors = value; this.OnSetProperty(); } }
        public Image image { get { return this.m_TargetGraphic as Image; } set { this.m_TargetGraphic = value; } }
        public Animator animator { get { return this.GetComponent<Animator>(); } }

        public bool interactable
        {
            get { return this.m_Interactable; }
            set
            {
                if (this.m_Interactable == value) return;
                this.m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == this.gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
                this.OnSetProperty();
            }
        }

        /// <summary>Interactable and not shut off by a CanvasGroup above it.</summary>
        public virtual bool IsInteractable()
        {
            this.m_GroupsAllowInteraction = true;
            for (var t = this.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.interactable) { this.m_GroupsAllowInteraction = false; break; }
                if (g.ignoreParentGroups) break;
            }
            return this.m_GroupsAllowInteraction && this.m_Interactable;
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!this.IsInteractable()) return SelectionState.Disabled;
                if (this.isPointerDown) return SelectionState.Pressed;
                if (this.hasSelection) return SelectionState.Selected;
                if (this.isPointerInside) return SelectionState.Highlighted;
                return SelectionState.Normal;
            }
        }


        private void OnSetProperty() { this.DoStateTransition(this.currentSelectionState, true); }

        protected virtual void InstantClearState()
        {
            this.isPointerInside = false;
            this.isPointerDown = false;
            this.hasSelection = false;
            this.DoStateTransition(SelectionState.Normal, true);
        }

        /// <summary>Tints the target graphic, swaps its sprite or sets the animator trigger for the state.</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (!this.gameObject.activeInHierarchy) return;
            switch (this.m_Transition)
            {
                case Transition.ColorTint:
                    if (this.m_TargetGraphic == null) return;
                    Color c;
                    switch (state)
                    {
                        case SelectionState.Highlighted: c = this.m_Colors.highlightedColor; break;
                        case SelectionState.Pressed: c = this.m_Colors.pressedColor; break;
                        case SelectionState.Selected: c = this.m_Colors.selectedColor; break;
                        case SelectionState.Disabled: c = this.m_Colors.disabledColor; break;
                        default: c = this.m_Colors.normalColor; break;
                    }
                    this.m_TargetGraphic.CrossFadeColor(c * this.m_Colors.colorMultiplier, instant ? 0f : this.m_Colors.fadeDuration, true, true);
                    break;
                case Transition.SpriteSwap:
                    var img = this.image;
                    if (img == null) return;
                    Sprite s = null;
                    switch (state)
                    {
                        case SelectionState.Highlighted: s = this.m_SpriteState.highlightedSprite; break;
                        case SelectionState.Pressed: s = this.m_SpriteState.pressedSprite; break;
                        case SelectionState.Selected: s = this.m_SpriteState.selectedSprite; break;
                        case SelectionState.Disabled: s = this.m_SpriteState.disabledSprite; break;
                    }
                    img.overrideSprite = s;
                    break;
                case Transition.Animation:
                    var anim = this.animator;
                    if (anim == null || !anim.isActiveAndEnabled || this.m_AnimationTriggers == null) return;
                    string trigger;
                    switch (state)
                    {
                        case SelectionState.Highlighted: trigger = this.m_AnimationTriggers.highlightedTrigger; break;
                        case SelectionState.Pressed: trigger = this.m_AnimationTriggers.pressedTrigger; break;
                        case SelectionState.Selected: trigger = this.m_AnimationTriggers.selectedTrigger; break;
                        case SelectionState.Disabled: trigger = this.m_AnimationTriggers.disabledTrigger; break;
                        default: trigger = this.m_AnimationTriggers.normalTrigger; break;
                    }
                    if (!string.IsNullOrEmpty(trigger)) anim.SetTrigger(trigger);
                    break;
            }
        }

        // ---- navigation ----

        public Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            var localDir = Quaternion.Inverse(this.transform.rotation) * dir;
            var pos = this.transform.TransformPoint(GetPointOnRectEdge(this.transform as RectTransform, localDir));
            float maxScore = float.NegativeInfinity;
            Selectable best = null;
            foreach (var sel in s_Selectables)
            {
                if (sel == this || sel == null || !sel.IsInteractable() || sel.navigation.mode == Navigation.Mode.None) continue;
                var selRect = sel.transform as RectTransform;
                var selCenter = selRect != null ? (Vector3)selRect.rect.center : Vector3.zero;
                var myVector = sel.transform.TransformPoint(selCenter) - pos;
                float dot = Vector3.Dot(dir, myVector);
                if (dot <= 0f) continue;
                float score = dot / myVector.sqrMagnitude;
                if (score > maxScore) { maxScore = score; best = sel; }
            }
            return best;
        }

        private static Vector3 GetPointOnRectEdge(RectTransform rect, Vector2 dir)
        {
            if (rect == null) return Vector3.zero;
            if (dir != Vector2.zero) dir /= Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
            var r = rect.rect;
            return new Vector3(r.center.x + r.size.x * dir.x * 0.5f, r.center.y + r.size.y * dir.y * 0.5f, 0f);
        }

        public virtual Selectable FindSelectableOnLeft()
        {
            if (this.m_Navigation.mode == Navigation.Mode.Explicit) return this.m_Navigation.selectOnLeft;
            return (this.m_Navigation.mode & Navigation.Mode.Horizontal) != 0 ? this.FindSelectable(this.transform.rotation * Vector3.left) : null;
        }

        public virtual Selectable FindSelectableOnRight()
        {
            if (this.m_Navigation.mode == Navigation.Mode.Explicit) return this.m_Navigation.selectOnRight;
            return (this.m_Navigation.mode & Navigation.Mode.Horizontal) != 0 ? this.FindSelectable(this.transform.rotation * Vector3.right) : null;
        }

        public virtual Selectable FindSelectableOnUp()
        {
            if (this.m_Navigation.mode == Navigation.Mode.Explicit) return this.m_Navigation.selectOnUp;
            return (this.m_Navigation.mode & Navigation.Mode.Vertical) != 0 ? this.FindSelectable(this.transform.rotation * Vector3.up) : null;
        }

        public virtual Selectable FindSelectableOnDown()
        {
            if (this.m_Navigation.mode == Navigation.Mode.Explicit) return this.m_Navigation.selectOnDown;
            return (this.m_Navigation.mode & Navigation.Mode.Vertical) != 0 ? this.FindSelectable(this.transform.rotation * Vector3.down) : null;
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Right: next = this.FindSelectableOnRight(); break;
                case MoveDirection.Up: next = this.FindSelectableOnUp(); break;
                case MoveDirection.Left: next = this.FindSelectableOnLeft(); break;
                case MoveDirection.Down: next = this.FindSelectableOnDown(); break;
            }
            if (next != null && next.IsActive()) { eventData.selectedObject = next.gameObject; }
        }

        // ---- pointer and selection ----

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (this.IsInteractable() && this.navigation.mode != Navigation.Mode.None && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(this.gameObject, eventData);
            this.isPointerDown = true;
            this.DoStateTransition(this.currentSelectionState, false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            this.isPointerDown = false;
            this.DoStateTransition(this.currentSelectionState, false);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { this.isPointerInside = true; this.DoStateTransition(this.currentSelectionState, false); }
        public virtual void OnPointerExit(PointerEventData eventData) { this.isPointerInside = false; this.DoStateTransition(this.currentSelectionState, false); }
        public virtual void OnSelect(BaseEventData eventData) { this.hasSelection = true; this.DoStateTransition(this.currentSelectionState, false); }
        public virtual void OnDeselect(BaseEventData eventData) { this.hasSelection = false; this.DoStateTransition(this.currentSelectionState, false); }

        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(this.gameObject);
        }

        protected override void Awake()
        {
            base.Awake();
            if (this.m_TargetGraphic == null) this.m_TargetGraphic = this.GetComponent<Graphic>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Selectables.Contains(this)) s_Selectables.Add(this);
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject == this.gameObject) this.hasSelection = true;
            this.isPointerDown = false;
            this.DoStateTransition(this.currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            s_Selectables.Remove(this);
            this.InstantClearState();
            base.OnDisable();
        }

        protected override void OnCanvasGroupChanged() { this.OnSetProperty(); }
        protected override void OnDidApplyAnimationProperties() { this.OnSetProperty(); }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return this.m_OnClick; } set { this.m_OnClick = value; } }

        private void Press()
        {
            if (!this.IsActive() || !this.IsInteractable()) return;
            this.m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            this.Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            this.Press();
            if (!this.IsActive() || !this.IsInteractable()) return;
            this.DoStateTransition(SelectionState.Pressed, false);
            // Returns to the current state's look at once. Unity's Button holds the pressed look
            // for the colors' fade duration before fading back.
            this.DoStateTransition(this.currentSelectionState, false);
        }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler, ICanvasElement
    {
        public enum ToggleTransition { None = 0, Fade = 1 }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        private ToggleGroup m_Group; // not serialized: no blank group is made for a toggle that has none
        [SerializeField] private bool m_IsOn;

        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return this.m_Group; }
            set { this.SetToggleGroup(value, true); this.PlayEffect(true); }
        }

        public bool isOn { get { return this.m_IsOn; } set { this.Set(value, true); } }

        public void SetIsOnWithoutNotify(bool value) { this.Set(value, false); }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (this.m_Group != null) this.m_Group.UnregisterToggle(this);
            if (setMemberValue) this.m_Group = newGroup;
            if (newGroup != null && this.IsActive()) newGroup.RegisterToggle(this);
            if (newGroup != null && this.m_IsOn && this.IsActive()) newGroup.NotifyToggleOn(this);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (this.m_IsOn == value) return;
            this.m_IsOn = value;
            if (this.m_Group != null && this.m_Group.isActiveAndEnabled && this.IsActive())
            {
                if (this.m_IsOn || (!this.m_Group.AnyTogglesOn() && !this.m_Group.m_AllowSwitchOff))
                {
                    this.m_IsOn = true;
                    this.m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            this.PlayEffect(this.toggleTransition == ToggleTransition.None);
            if (sendCallback) this.onValueChanged.Invoke(this.m_IsOn);
        }

        private void PlayEffect(bool instant)
        {
            if (this.graphic == null) return;
            this.graphic.CrossFadeAlpha(this.m_IsOn ? 1f : 0f, instant ? 0f : 0.1f, true);
        }

        private void InternalToggle()
        {
            if (!this.IsActive() || !this.IsInteractable()) return;
            this.isOn = !this.isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            this.InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData) { this.InternalToggle(); }

        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.SetToggleGroup(this.m_Group, false);
            this.PlayEffect(true);
        }

        protected override void OnDisable()
        {
            this.SetToggleGroup(null, false);
            base.OnDisable();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] internal bool m_AllowSwitchOff;
        protected List<Toggle> m_Toggles = new List<Toggle>();


        public void NotifyToggleOn(Toggle toggle) { this.NotifyToggleOn(toggle, true); }

        /// <summary>Turns every other toggle of the group off.</summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            if (toggle == null || !this.m_Toggles.Contains(toggle)) return;
            foreach (var t in this.m_Toggles.ToArray())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }

        public void UnregisterToggle(Toggle toggle) { this.m_Toggles.Remove(toggle); }
        public void RegisterToggle(Toggle toggle) { if (!this.m_Toggles.Contains(toggle)) this.m_Toggles.Add(toggle); }

        public void EnsureValidState()
        {
            if (!this.m_AllowSwitchOff && !this.AnyTogglesOn() && this.m_Toggles.Count != 0) this.m_Toggles[0].isOn = true;
            var on = new List<Toggle>(this.ActiveToggles());
            for (int i = 1; i < on.Count; i++) on[i].isOn = false;
        }

        public bool AnyTogglesOn() { return this.m_Toggles.Exists(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return this.m_Toggles.FindAll(t => t.isOn); }


        protected override void Start() { this.EnsureValidState(); base.Start(); }
    }

    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private RectTransform m_HandleRect;
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public Direction direction { get { return this.m_Direction; } set { this.m_Direction = value; this.UpdateVisuals(); } }
        public float minValue { get { return this.m_MinValue; } set { this.m_MinValue = value; this.Set(this.m_Value); } }
        public float maxValue { get { return this.m_MaxValue; } set { this.m_MaxValue = value; this.Set(this.m_Value); } }
        public SliderEvent onValueChanged { get { return this.m_OnValueChanged; } set { this.m_OnValueChanged = value; } }

        public virtual float value
        {
            get { return this.m_WholeNumbers ? Mathf.Round(this.m_Value) : this.m_Value; }
            set { this.Set(value); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(this.minValue, this.maxValue) ? 0f : Mathf.InverseLerp(this.minValue, this.maxValue, this.value); }
            set { this.value = Mathf.Lerp(this.minValue, this.maxValue, value); }
        }


        protected float ClampValue(float input)
        {
            float v = Mathf.Clamp(input, this.minValue, this.maxValue);
            return this.m_WholeNumbers ? Mathf.Round(v) : v;
        }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            float v = this.ClampValue(input);
            if (this.m_Value == v) return;
            this.m_Value = v;
            this.UpdateVisuals();
            if (sendCallback) this.m_OnValueChanged.Invoke(v);
        }

        // Sets the fill's and handle's anchors along the slider's axis.
        private void UpdateVisuals()
        {
            int axis = (this.m_Direction == Direction.LeftToRight || this.m_Direction == Direction.RightToLeft) ? 0 : 1;
            bool reverse = this.m_Direction == Direction.RightToLeft || this.m_Direction == Direction.TopToBottom;
            float n = this.normalizedValue;
            if (this.m_FillRect != null)
            {
                var min = Vector2.zero; var max = Vector2.one;
                if (reverse) min[axis] = 1f - n; else max[axis] = n;
                this.m_FillRect.anchorMin = min; this.m_FillRect.anchorMax = max;
            }
            if (this.m_HandleRect != null)
            {
                var min = Vector2.zero; var max = Vector2.one;
                min[axis] = max[axis] = reverse ? 1f - n : n;
                this.m_HandleRect.anchorMin = min; this.m_HandleRect.anchorMax = max;
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!this.IsActive() || !this.IsInteractable() || eventData.button != PointerEventData.InputButton.Left) return;
            var rt = this.transform as RectTransform;
            Vector2 local;
            if (rt == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out local)) return;
            int axis = (this.m_Direction == Direction.LeftToRight || this.m_Direction == Direction.RightToLeft) ? 0 : 1;
            var r = rt.rect;
            float size = axis == 0 ? r.width : r.height;
            if (size <= 0f) return;
            float t = Mathf.Clamp01(((axis == 0 ? local.x - r.xMin : local.y - r.yMin)) / size);
            bool reverse = this.m_Direction == Direction.RightToLeft || this.m_Direction == Direction.TopToBottom;
            this.normalizedValue = reverse ? 1f - t : t;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            this.OnDrag(eventData);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }

        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected override void OnEnable() { base.OnEnable(); this.Set(this.m_Value, false); this.UpdateVisuals(); }
    }

    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_HandleRect;
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private int m_NumberOfSteps;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public Direction direction { get { return this.m_Direction; } set { this.m_Direction = value; } }
        public float size { get { return this.m_Size; } set { this.m_Size = Mathf.Clamp01(value); } }
        public ScrollEvent onValueChanged { get { return this.m_OnValueChanged; } set { this.m_OnValueChanged = value; } }

        public float value
        {
            get
            {
                float v = this.m_Value;
                if (this.m_NumberOfSteps > 1) v = Mathf.Round(v * (this.m_NumberOfSteps - 1)) / (this.m_NumberOfSteps - 1);
                return v;
            }
            set { this.Set(value); }
        }


        /// <summary>
        /// The handle rect is never moved in this stub. Unity's Scrollbar sets the handle's anchors
        /// from value and size whenever either changes.
        /// </summary>
        private void Set(float input, bool sendCallback = true)
        {
            float current = this.m_Value;
            this.m_Value = Mathf.Clamp01(input);
            if (current == this.value) return;
            if (sendCallback) this.m_OnValueChanged.Invoke(this.value);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!this.IsActive() || !this.IsInteractable() || eventData.button != PointerEventData.InputButton.Left) return;
            var rt = this.transform as RectTransform;
            Vector2 local;
            if (rt == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out local)) return;
            var r = rt.rect;
            bool horizontal = this.m_Direction == Direction.LeftToRight || this.m_Direction == Direction.RightToLeft;
            float span = (horizontal ? r.width : r.height) * (1f - this.m_Size);
            if (span <= 0f) return;
            float t = Mathf.Clamp01((horizontal ? local.x - r.xMin : local.y - r.yMin) / span);
            bool reverse = this.m_Direction == Direction.RightToLeft || this.m_Direction == Direction.TopToBottom;
            this.value = reverse ? 1f - t : t;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }

        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
    }

    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, ICanvasElement, ILayoutElement, ILayoutGroup
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        /// <summary>
        /// The movement type, velocity and scroll sensitivity's inertia are stored but never
        /// applied here, so content can be dragged or scrolled past its edges and stops dead on
        /// release. Unity's ScrollRect clamps or springs the content back into view and keeps it
        /// gliding after a drag.
        /// </summary>
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_ScrollSensitivity = 1f;
        // Not serialized: without a viewport the scroll rect's own rect is the view, and no blank
        // viewport is made for it.
        private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_PointerStartLocal;
        private Vector2 m_ContentStartPosition;
        private bool m_Dragging;

        public RectTransform content { get { return this.m_Content; } set { this.m_Content = value; } }
        public bool horizontal { get { return this.m_Horizontal; } set { this.m_Horizontal = value; } }
        public bool vertical { get { return this.m_Vertical; } set { this.m_Vertical = value; } }
        public MovementType movementType { get { return this.m_MovementType; } set { this.m_MovementType = value; } }
        public RectTransform viewport { get { return this.m_Viewport; } set { this.m_Viewport = value; } }
        public ScrollRectEvent onValueChanged { get { return this.m_OnValueChanged; } set { this.m_OnValueChanged = value; } }
        public Vector2 velocity { get; set; }

        protected RectTransform viewRect { get { return this.m_Viewport != null ? this.m_Viewport : this.transform as RectTransform; } }

        // The content's rect in the view's local space.
        private Bounds ContentBounds()
        {
            if (this.m_Content == null || this.viewRect == null) return new Bounds();
            return RectTransformUtility.CalculateRelativeRectTransformBounds(this.viewRect, this.m_Content.transform);
        }

        private Bounds ViewBounds()
        {
            var r = this.viewRect != null ? this.viewRect.rect : new Rect();
            return new Bounds(r.center, r.size);
        }

        // Content bounds of just the content rect (not its children), as Unity measures it.
        private Bounds ContentRectBounds()
        {
            if (this.m_Content == null || this.viewRect == null) return new Bounds();
            var r = this.m_Content.rect;
            var a = this.viewRect.InverseTransformPoint(this.m_Content.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)));
            var b = this.viewRect.InverseTransformPoint(this.m_Content.TransformPoint(new Vector3(r.xMax, r.yMax, 0f)));
            var bounds = new Bounds(a, Vector3.zero);
            bounds.Encapsulate(b);
            return bounds;
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(this.horizontalNormalizedPosition, this.verticalNormalizedPosition); }
            set { this.SetNormalizedPosition(value.x, 0); this.SetNormalizedPosition(value.y, 1); }
        }

        public float horizontalNormalizedPosition { get { return this.GetNormalizedPosition(0); } set { this.SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return this.GetNormalizedPosition(1); } set { this.SetNormalizedPosition(value, 1); } }

        private float GetNormalizedPosition(int axis)
        {
            var content = this.ContentRectBounds();
            var view = this.ViewBounds();
            float contentSize = content.size[axis], viewSize = view.size[axis];
            if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize))
                return (view.min[axis] > content.min[axis]) ? 1f : 0f;
            return (view.min[axis] - content.min[axis]) / (contentSize - viewSize);
        }

        /// <summary>Moves the content so the view shows that normalized position along the axis.</summary>
        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (this.m_Content == null) return;
            var content = this.ContentRectBounds();
            var view = this.ViewBounds();
            float hidden = content.size[axis] - view.size[axis];
            float contentBoundsMinPosition = view.min[axis] - value * hidden;
            float offset = contentBoundsMinPosition - content.min[axis];
            if (Mathf.Abs(offset) <= 0.01f) return;
            var pos = this.m_Content.anchoredPosition;
            pos[axis] += offset;
            this.m_Content.anchoredPosition = pos;
            this.velocity = Vector2.zero;
            this.m_OnValueChanged.Invoke(this.normalizedPosition);
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!this.m_Horizontal) position.x = this.m_Content.anchoredPosition.x;
            if (!this.m_Vertical) position.y = this.m_Content.anchoredPosition.y;
            if (position == this.m_Content.anchoredPosition) return;
            this.m_Content.anchoredPosition = position;
            this.m_OnValueChanged.Invoke(this.normalizedPosition);
        }


        public virtual void OnScroll(PointerEventData data)
        {
            if (!this.IsActive() || this.m_Content == null) return;
            var delta = data.scrollDelta;
            delta.y *= -1;
            if (this.m_Vertical && !this.m_Horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (this.m_Horizontal && !this.m_Vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            this.SetContentAnchoredPosition(this.m_Content.anchoredPosition + delta * this.m_ScrollSensitivity);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { this.velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !this.IsActive() || this.m_Content == null) return;
            this.m_PointerStartLocal = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.viewRect, eventData.position, eventData.pressEventCamera, out this.m_PointerStartLocal);
            this.m_ContentStartPosition = this.m_Content.anchoredPosition;
            this.m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            this.m_Dragging = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!this.m_Dragging || eventData.button != PointerEventData.InputButton.Left || !this.IsActive() || this.m_Content == null) return;
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(this.viewRect, eventData.position, eventData.pressEventCamera, out local)) return;
            this.SetContentAnchoredPosition(this.m_ContentStartPosition + (local - this.m_PointerStartLocal));
        }

        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return -1f; } }
        public virtual float preferredWidth { get { return -1f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return -1f; } }
        public virtual float preferredHeight { get { return -1f; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return -1; } }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public class InputField : Selectable, IUpdateSelectedHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, ISubmitHandler, ICanvasElement, ILayoutElement
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private InputType m_InputType = InputType.Standard;
        [SerializeField] private char m_AsteriskChar = '*';
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private bool m_ReadOnly;

        private bool m_AllowInput;
        private int m_CaretPosition;
        private int m_SelectAnchor;

        public Text textComponent { get { return this.m_TextComponent; } set { this.m_TextComponent = value; this.UpdateLabel(); } }
        public Graphic placeholder { get { return this.m_Placeholder; } set { this.m_Placeholder = value; this.UpdateLabel(); } }
        public Color selectionColor { get; set; } = new Color(168f / 255f, 206f / 255f, 255f / 255f, 192f / 255f);
        public bool isFocused { get { return this.m_AllowInput; } }

        public OnChangeEvent onValueChanged { get { return this.m_OnValueChanged; } set { this.m_OnValueChanged = value; } }

        public int characterLimit
        {
            get { return this.m_CharacterLimit; }
            set { this.m_CharacterLimit = Math.Max(0, value); if (this.m_CharacterLimit > 0 && this.m_Text.Length > this.m_CharacterLimit) this.text = this.m_Text.Substring(0, this.m_CharacterLimit); }
        }

        /// <summary>Sets how typed characters are checked, as Unity's content types do.</summary>
        public ContentType contentType
        {
            get { return this.m_ContentType; }
            set
            {
                this.m_ContentType = value;
                switch (value)
                {
                    case ContentType.Standard: case ContentType.Autocorrected: this.m_InputType = value == ContentType.Standard ? InputType.Standard : InputType.AutoCorrect; this.m_CharacterValidation = CharacterValidation.None; break;
                    case ContentType.IntegerNumber: this.SetSingle(InputType.Standard, CharacterValidation.Integer); break;
                    case ContentType.DecimalNumber: this.SetSingle(InputType.Standard, CharacterValidation.Decimal); break;
                    case ContentType.Alphanumeric: this.SetSingle(InputType.Standard, CharacterValidation.Alphanumeric); break;
                    case ContentType.Name: this.SetSingle(InputType.Standard, CharacterValidation.Name); break;
                    case ContentType.EmailAddress: this.SetSingle(InputType.Standard, CharacterValidation.EmailAddress); break;
                    case ContentType.Password: this.SetSingle(InputType.Password, CharacterValidation.None); break;
                    case ContentType.Pin: this.SetSingle(InputType.Password, CharacterValidation.Integer); break;
                }
            }
        }

        private void SetSingle(InputType inputType, CharacterValidation validation)
        {
            this.m_LineType = LineType.SingleLine;
            this.m_InputType = inputType;
            this.m_CharacterValidation = validation;
        }

        public string text
        {
            get { return this.m_Text; }
            set { this.SetText(value, true); }
        }


        /// <summary>Keeps only what the validation allows, up to the character limit.</summary>
        protected void SetText(string value, bool sendCallback)
        {
            if (this.m_Text == value) return;
            if (value == null) value = string.Empty;
            value = value.Replace("\0", string.Empty);
            if (this.m_LineType == LineType.SingleLine) value = value.Replace("\n", string.Empty).Replace("\t", string.Empty);

            string result;
            if (this.m_CharacterValidation != CharacterValidation.None)
            {
                result = string.Empty;
                int limit = this.m_CharacterLimit > 0 ? Math.Min(this.m_CharacterLimit, value.Length) : value.Length;
                for (int i = 0; i < value.Length && result.Length < limit; i++)
                {
                    char c = this.Validate(result, result.Length, value[i]);
                    if (c != 0) result += c;
                }
            }
            else result = this.m_CharacterLimit > 0 && value.Length > this.m_CharacterLimit ? value.Substring(0, this.m_CharacterLimit) : value;

            this.m_Text = result;
            this.m_CaretPosition = this.m_SelectAnchor = this.m_Text.Length;
            if (sendCallback) this.m_OnValueChanged.Invoke(this.m_Text);
            this.UpdateLabel();
        }

        /// <summary>Unity's character validation for the built-in content types.</summary>
        protected char Validate(string text, int pos, char ch)
        {
            switch (this.m_CharacterValidation)
            {
                case CharacterValidation.None: return ch;
                case CharacterValidation.Integer:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                    return '\0';
                case CharacterValidation.Decimal:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                    if ((ch == '.' || ch == ',') && !text.Contains(".") && !text.Contains(",")) return ch;
                    return '\0';
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : '\0';
                case CharacterValidation.Name:
                    if (char.IsLetter(ch))
                    {
                        if (pos == 0 || text[pos - 1] == ' ') return char.ToUpperInvariant(ch);
                        return char.ToLowerInvariant(ch);
                    }
                    if ((ch == '\'' || ch == ' ') && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'') return ch;
                    return '\0';
                case CharacterValidation.EmailAddress:
                    if (char.IsLetterOrDigit(ch) && ch < 128) return ch;
                    if (ch == '@' && text.IndexOf('@') == -1) return ch;
                    if ("!#$%&'*+-/=?^_`{|}~".IndexOf(ch) >= 0) return ch;
                    if (ch == '.' && pos > 0 && text[pos - 1] != '.') return ch;
                    return '\0';
            }
            return ch;
        }

        private void UpdateLabel()
        {
            if (this.m_TextComponent != null)
            {
                string shown = this.m_InputType == InputType.Password ? new string(this.m_AsteriskChar, this.m_Text.Length) : this.m_Text;
                this.m_TextComponent.text = shown;
            }
            if (this.m_Placeholder != null) this.m_Placeholder.enabled = string.IsNullOrEmpty(this.m_Text);
        }

        public int caretPosition { get { return this.m_CaretPosition; } set { this.m_CaretPosition = this.m_SelectAnchor = Mathf.Clamp(value, 0, this.m_Text.Length); } }


        /// <summary>Focuses the field: from the next frame it takes typed text.</summary>
        public void ActivateInputField()
        {
            if (!this.IsActive() || !this.IsInteractable()) return;
            if (this.isFocused) return;
            this.m_AllowInput = true;
            this.m_SelectAnchor = 0;
            this.m_CaretPosition = this.m_Text.Length;
        }

        /// <summary>Ends editing.</summary>
        public void DeactivateInputField()
        {
            if (!this.m_AllowInput) return;
            this.m_AllowInput = false;
        }

        /// <summary>Types one character at the caret (validation and limit applied).</summary>
        protected virtual void Append(char input)
        {
            if (this.m_ReadOnly || !this.IsActive() || !this.IsInteractable()) return;
            if (this.m_CharacterValidation != CharacterValidation.None) input = this.Validate(this.m_Text, this.m_CaretPosition, input);
            if (input == 0) return;
            if (this.m_CharacterLimit > 0 && this.m_Text.Length >= this.m_CharacterLimit) return;
            this.DeleteSelection();
            this.m_Text = this.m_Text.Insert(this.m_CaretPosition, input.ToString());
            this.m_CaretPosition = this.m_SelectAnchor = this.m_CaretPosition + 1;
            this.m_OnValueChanged.Invoke(this.m_Text);
            this.UpdateLabel();
        }

        protected virtual void Append(string input)
        {
            if (input == null) return;
            foreach (var c in input) if (c >= ' ' || c == '\t' || (c == '\n' && this.m_LineType == LineType.MultiLineNewline)) this.Append(c);
        }

        private void DeleteSelection()
        {
            if (this.m_CaretPosition == this.m_SelectAnchor) return;
            int start = Math.Min(this.m_CaretPosition, this.m_SelectAnchor), end = Math.Max(this.m_CaretPosition, this.m_SelectAnchor);
            this.m_Text = this.m_Text.Remove(start, end - start);
            this.m_CaretPosition = this.m_SelectAnchor = start;
        }

        private void Backspace()
        {
            if (this.m_ReadOnly) return;
            if (this.m_CaretPosition != this.m_SelectAnchor) this.DeleteSelection();
            else if (this.m_CaretPosition > 0)
            {
                this.m_Text = this.m_Text.Remove(this.m_CaretPosition - 1, 1);
                this.m_CaretPosition = this.m_SelectAnchor = this.m_CaretPosition - 1;
            }
            else return;
            this.m_OnValueChanged.Invoke(this.m_Text);
            this.UpdateLabel();
        }

        /// <summary>While focused: takes Input.inputString (backspace deletes, return submits, escape cancels).</summary>
        protected virtual void LateUpdate()
        {
            if (!this.m_AllowInput) return;
            // Escape only ends editing here and keeps whatever was typed. Unity's InputField can
            // also put back the text it had when editing began.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                this.DeactivateInputField();
                return;
            }
            var typed = Input.inputString;
            if (string.IsNullOrEmpty(typed)) return;
            foreach (var c in typed)
            {
                if (c == '\b') this.Backspace();
                else if (c == '\n' || c == '\r')
                {
                    if (this.m_LineType == LineType.MultiLineNewline) this.Append('\n');
                    else
                    {
                        // Return just drops focus in this stub and raises no event. Unity's
                        // InputField raises its end-edit event when editing finishes.
                        this.DeactivateInputField();
                        return;
                    }
                }
                else this.Append(c);
            }
        }

        public virtual void OnUpdateSelected(BaseEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            this.ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            this.DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            this.ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!this.IsActive() || !this.IsInteractable()) return;
            if (!this.isFocused) this.ActivateInputField();
        }

        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }
        public virtual float preferredWidth { get { return this.m_TextComponent != null ? this.m_TextComponent.preferredWidth : 0f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return this.m_TextComponent != null ? this.m_TextComponent.preferredHeight : 0f; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 1; } }

        protected override void OnEnable() { base.OnEnable(); if (this.m_Text == null) this.m_Text = string.Empty; this.UpdateLabel(); }

        protected override void OnDisable()
        {
            this.m_AllowInput = false;
            base.OnDisable();
        }
    }
}
