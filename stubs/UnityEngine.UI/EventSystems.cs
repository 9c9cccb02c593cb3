// Stand-in for Unity UI's event system (UnityEngine.EventSystems): written from the game's calls;
// not Unity's code. Selection, event data, the handler interfaces, ExecuteEvents, raycasters and
// the input modules: a mouse input module reads the stand-in's Input (mouse position, left button)
// and sends pointer events to what the raycasters hit.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6,
        Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12,
        BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16,
    }

    /// <summary>Base of Unity's UI behaviours: the message methods as protected virtuals.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnValidate() { }
        protected virtual void Reset() { }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnBeforeTransformParentChanged() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnDidApplyAnimationProperties() { }
        protected virtual void OnCanvasGroupChanged() { }
        protected virtual void OnCanvasHierarchyChanged() { }

        public virtual bool IsActive() { return this.isActiveAndEnabled; }

        public bool IsDestroyed() { return this == null; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual void Reset() { this.m_Used = false; }
        public virtual void Use() { this.m_Used = true; }
        public virtual bool used { get { return this.m_Used; } }
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { this.m_EventSystem = eventSystem; }

        public BaseInputModule currentInputModule { get { return this.m_EventSystem != null ? this.m_EventSystem.currentInputModule : null; } }

        public GameObject selectedObject
        {
            get { return this.m_EventSystem != null ? this.m_EventSystem.currentSelectedGameObject : null; }
            set { if (this.m_EventSystem != null) this.m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { this.moveVector = Vector2.zero; this.moveDir = MoveDirection.None; }
        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }

    public struct RaycastResult
    {
        private GameObject m_GameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;

        public GameObject gameObject { get { return this.m_GameObject; } set { this.m_GameObject = value; } }
        public bool isValid { get { return this.module != null && this.gameObject != null; } }

        public void Clear()
        {
            this = default(RaycastResult);
        }

        public override string ToString()
        {
            return this.isValid ? string.Format("Name: {0}\nmodule: {1}\ndistance: {2}\ndepth: {3}", this.gameObject.name, this.module, this.distance, this.depth) : string.Empty;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public enum FramePressState { Pressed, Released, PressedAndReleased, NotChanged }

        private GameObject m_PointerPress;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            this.eligibleForClick = false;
            this.pointerId = -1;
            this.position = Vector2.zero;
            this.delta = Vector2.zero;
            this.pressPosition = Vector2.zero;
            this.clickTime = 0f;
            this.clickCount = 0;
            this.scrollDelta = Vector2.zero;
            this.useDragThreshold = true;
            this.dragging = false;
            this.button = InputButton.Left;
            this.hovered = new List<GameObject>();
        }

        public GameObject pointerEnter { get; set; }
        public GameObject lastPress { get; private set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered;
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        [Obsolete] public Vector3 worldPosition { get; set; }
        [Obsolete] public Vector3 worldNormal { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        public GameObject pointerPress
        {
            get { return this.m_PointerPress; }
            set
            {
                if (this.m_PointerPress == value) return;
                this.lastPress = this.m_PointerPress;
                this.m_PointerPress = value;
            }
        }

        public Camera pressEventCamera { get { return this.pointerPressRaycast.module == null ? null : this.pointerPressRaycast.module.eventCamera; } }

        public bool IsPointerMoving() { return this.delta.sqrMagnitude > 0f; }

        public override string ToString()
        {
            return string.Format("<b>Position</b>: {0}\n<b>delta</b>: {1}\n<b>eligibleForClick</b>: {2}\n<b>pointerEnter</b>: {3}\n<b>pointerPress</b>: {4}\n<b>pointerDrag</b>: {5}\n<b>Use Drag Threshold</b>: {6}",
                this.position, this.delta, this.eligibleForClick, this.pointerEnter, this.pointerPress, this.pointerDrag, this.useDragThreshold);
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            var t = data as T;
            if (t == null) throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data.GetType(), typeof(T)));
            return t;
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get; } = (h, d) => h.OnUpdateSelected(d);
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

        // Components of the object that take the event: enabled behaviours (or any other component).
        private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.GetComponents<Component>())
            {
                if (!(c is T)) continue;
                var b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                list.Add((T)(object)c);
            }
            return list;
        }

        /// <summary>Calls the handler on every component of target implementing T; true if any did.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>Walks up from root to the first object handling T, runs it there and returns it.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        [NonSerialized] private GameObject m_CurrentSelected;
        [NonSerialized] private BaseInputModule m_CurrentInputModule;
        [NonSerialized] private bool m_SelectionGuard;

        private GameObject m_FirstSelected; // not serialized: no blank object is made to be selected first
        public GameObject firstSelectedGameObject { get { return this.m_FirstSelected; } set { this.m_FirstSelected = value; } }
        public int pixelDragThreshold { get; set; } = 10;

        /// <summary>The event system in use: the one set, else the first enabled one in the scene.</summary>
        public static EventSystem current
        {
            get
            {
                if (s_Current != null && s_Current.isActiveAndEnabled) return s_Current;
                foreach (var e in Object.FindObjectsOfType<EventSystem>())
                    if (e != null && e.isActiveAndEnabled) return s_Current = e;
                return null;
            }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject { get { return this.m_CurrentSelected; } }
        [Obsolete] public GameObject lastSelectedGameObject { get { return null; } }
        public bool alreadySelecting { get { return this.m_SelectionGuard; } }
        /// <summary>
        /// Always true in this stub. Unity's follows application focus, and its EventSystem can
        /// skip processing while the application is unfocused.
        /// </summary>
        public bool isFocused { get { return true; } }

        /// <summary>
        /// Unlike Unity, whose getter only returns the field, this getter picks the module again
        /// when the current one is null or inactive.
        /// </summary>
        public BaseInputModule currentInputModule
        {
            get
            {
                if (this.m_CurrentInputModule == null || !this.m_CurrentInputModule.IsActive()) this.UpdateModules();
                return this.m_CurrentInputModule;
            }
        }

        /// <summary>Picks the first active input module on this object that supports the platform.</summary>
        public void UpdateModules()
        {
            BaseInputModule fallback = null;
            foreach (var m in this.GetComponents<BaseInputModule>())
            {
                if (m == null || !m.IsActive()) continue;
                if (fallback == null) fallback = m;
                if (m.IsModuleSupported() && m.ShouldActivateModule())
                {
                    this.ChangeEventModule(m);
                    return;
                }
            }
            // Unlike Unity, which falls back only to a module whose IsModuleSupported is true,
            // this stub falls back to the first active module whether or not it supports the
            // platform.
            this.ChangeEventModule(fallback);
        }

        private void ChangeEventModule(BaseInputModule module)
        {
            if (this.m_CurrentInputModule == module) return;
            if (this.m_CurrentInputModule != null) this.m_CurrentInputModule.DeactivateModule();
            if (module != null) module.ActivateModule();
            this.m_CurrentInputModule = module;
        }

        public void SetSelectedGameObject(GameObject selected) { this.SetSelectedGameObject(selected, new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (this.m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            this.m_SelectionGuard = true;
            try
            {
                if (selected == this.m_CurrentSelected) return;
                ExecuteEvents.Execute(this.m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                this.m_CurrentSelected = selected;
                ExecuteEvents.Execute(this.m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally { this.m_SelectionGuard = false; }
        }

        public bool IsPointerOverGameObject() { return this.IsPointerOverGameObject(PointerInputModule.kMouseLeftId); }

        public bool IsPointerOverGameObject(int pointerId)
        {
            var m = this.currentInputModule;
            return m != null && m.IsPointerOverGameObject(pointerId);
        }

        /// <summary>Asks every active raycaster and sorts the hits front to back.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in BaseRaycaster.active)
                if (r != null && r.IsActive()) r.Raycast(eventData, raycastResults);
            raycastResults.Sort(RaycastComparer);
        }

        private static int RaycastComparer(RaycastResult lhs, RaycastResult rhs)
        {
            // Unity compares the two modules' event camera depths before these priorities and
            // compares sortingLayer before sortingOrder. This stub does neither, so hits from
            // different cameras or sorting layers can come out in a different order.
            if (lhs.module != rhs.module && lhs.module != null && rhs.module != null)
            {
                if (lhs.module.sortOrderPriority != rhs.module.sortOrderPriority) return rhs.module.sortOrderPriority.CompareTo(lhs.module.sortOrderPriority);
                if (lhs.module.renderOrderPriority != rhs.module.renderOrderPriority) return rhs.module.renderOrderPriority.CompareTo(lhs.module.renderOrderPriority);
            }
            if (lhs.sortingOrder != rhs.sortingOrder) return rhs.sortingOrder.CompareTo(lhs.sortingOrder);
            if (lhs.depth != rhs.depth) return rhs.depth.CompareTo(lhs.depth);
            if (lhs.distance != rhs.distance) return lhs.distance.CompareTo(rhs.distance);
            return lhs.index.CompareTo(rhs.index);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (s_Current == null || !s_Current.isActiveAndEnabled) s_Current = this;
        }

        protected override void OnDisable()
        {
            if (this.m_CurrentInputModule != null) { this.m_CurrentInputModule.DeactivateModule(); this.m_CurrentInputModule = null; }
            if (s_Current == this) s_Current = null;
            base.OnDisable();
        }

        /// <summary>Each frame the current input module processes its input.</summary>
        protected virtual void Update()
        {
            if (current != this) return;
            foreach (var m in this.GetComponents<BaseInputModule>())
                if (m != null && m.IsActive()) m.UpdateModule();
            this.UpdateModules();
            // Unity's EventSystem does not call Process on a frame where it switched modules. This
            // stub calls it every frame, including right after a switch.
            if (this.m_CurrentInputModule != null) this.m_CurrentInputModule.Process();
        }

        public override string ToString() { return "EventSystem: " + (this.m_CurrentSelected != null ? this.m_CurrentSelected.name : "none"); }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        private static readonly List<BaseRaycaster> s_Active = new List<BaseRaycaster>();
        internal static List<BaseRaycaster> active { get { s_Active.RemoveAll(r => r == null); return s_Active; } }

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }

        protected override void OnEnable() { base.OnEnable(); if (!s_Active.Contains(this)) s_Active.Add(this); }
        protected override void OnDisable() { s_Active.Remove(this); base.OnDisable(); }

        public override string ToString() { return "Name: " + this.gameObject + "\neventCamera: " + this.eventCamera; }
    }

    /// <summary>The input the modules read: the stand-in's Input.</summary>
    public class BaseInput : UIBehaviour
    {
        public virtual bool mousePresent { get { return Input.mousePresent; } }
        public virtual Vector2 mousePosition { get { return Input.mousePosition; } }
        public virtual Vector2 mouseScrollDelta { get { return Input.mouseScrollDelta; } }
        public virtual bool touchSupported { get { return Input.touchSupported; } }
        public virtual int touchCount { get { return Input.touchCount; } }
        public virtual bool GetMouseButtonDown(int button) { return Input.GetMouseButtonDown(button); }
        public virtual bool GetMouseButtonUp(int button) { return Input.GetMouseButtonUp(button); }
        public virtual bool GetMouseButton(int button) { return Input.GetMouseButton(button); }
        public virtual Touch GetTouch(int index) { return Input.GetTouch(index); }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();
        [NonSerialized] private AxisEventData m_AxisEventData;
        [NonSerialized] private BaseEventData m_BaseEventData;
        private BaseInput m_DefaultInput;

        protected EventSystem eventSystem { get { return this.GetComponent<EventSystem>(); } }

        public BaseInput input
        {
            get
            {
                if (this.m_DefaultInput == null)
                {
                    this.m_DefaultInput = this.GetComponent<BaseInput>();
                    if (this.m_DefaultInput == null) this.m_DefaultInput = this.gameObject.AddComponent<BaseInput>();
                }
                return this.m_DefaultInput;
            }
        }


        public abstract void Process();

        public virtual bool IsModuleSupported() { return true; }
        public virtual bool ShouldActivateModule() { return this.enabled && this.gameObject.activeInHierarchy; }
        public virtual void DeactivateModule() { }
        public virtual void ActivateModule() { }
        public virtual void UpdateModule() { }
        public virtual bool IsPointerOverGameObject(int pointerId) { return false; }

        protected override void OnEnable() { base.OnEnable(); var es = this.eventSystem; if (es != null) es.UpdateModules(); }
        protected override void OnDisable() { base.OnDisable(); var es = this.eventSystem; if (es != null) es.UpdateModules(); }

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            foreach (var c in candidates) if (c.gameObject != null) return c;
            return new RaycastResult();
        }

        protected static MoveDirection DetermineMoveDirection(float x, float y) { return DetermineMoveDirection(x, y, 0.6f); }

        protected static MoveDirection DetermineMoveDirection(float x, float y, float deadZone)
        {
            if (new Vector2(x, y).sqrMagnitude < deadZone * deadZone) return MoveDirection.None;
            if (Mathf.Abs(x) > Mathf.Abs(y)) return x > 0 ? MoveDirection.Right : MoveDirection.Left;
            return y > 0 ? MoveDirection.Up : MoveDirection.Down;
        }

        protected static GameObject FindCommonRoot(GameObject g1, GameObject g2)
        {
            if (g1 == null || g2 == null) return null;
            for (var t1 = g1.transform; t1 != null; t1 = t1.parent)
                for (var t2 = g2.transform; t2 != null; t2 = t2.parent)
                    if (t1 == t2) return t1.gameObject;
            return null;
        }

        /// <summary>Sends exit to what the pointer left and enter to what it entered, up to their common root.</summary>
        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            if (newEnterTarget == null || currentPointerData.pointerEnter == null)
            {
                foreach (var h in currentPointerData.hovered) ExecuteEvents.Execute(h, currentPointerData, ExecuteEvents.pointerExitHandler);
                currentPointerData.hovered.Clear();
                if (newEnterTarget == null) { currentPointerData.pointerEnter = null; return; }
            }
            if (currentPointerData.pointerEnter == newEnterTarget && newEnterTarget) return;

            var commonRoot = FindCommonRoot(currentPointerData.pointerEnter, newEnterTarget);
            if (currentPointerData.pointerEnter != null)
            {
                for (var t = currentPointerData.pointerEnter.transform; t != null; t = t.parent)
                {
                    if (commonRoot != null && commonRoot.transform == t) break;
                    ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerExitHandler);
                    currentPointerData.hovered.Remove(t.gameObject);
                }
            }
            currentPointerData.pointerEnter = newEnterTarget;
            for (var t = newEnterTarget.transform; t != null && t.gameObject != commonRoot; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerEnterHandler);
                currentPointerData.hovered.Add(t.gameObject);
            }
        }

        protected virtual AxisEventData GetAxisEventData(float x, float y, float moveDeadZone)
        {
            if (this.m_AxisEventData == null) this.m_AxisEventData = new AxisEventData(this.eventSystem);
            this.m_AxisEventData.Reset();
            this.m_AxisEventData.moveVector = new Vector2(x, y);
            this.m_AxisEventData.moveDir = DetermineMoveDirection(x, y, moveDeadZone);
            return this.m_AxisEventData;
        }

        protected virtual BaseEventData GetBaseEventData()
        {
            if (this.m_BaseEventData == null) this.m_BaseEventData = new BaseEventData(this.eventSystem);
            this.m_BaseEventData.Reset();
            return this.m_BaseEventData;
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        public const int kMouseRightId = -2;
        public const int kMouseMiddleId = -3;
        public const int kFakeTouchesId = -4;

        [NonSerialized] protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (!this.m_PointerData.TryGetValue(id, out data) && create)
            {
                data = new PointerEventData(this.eventSystem) { pointerId = id };
                this.m_PointerData.Add(id, data);
                return true;
            }
            return false;
        }

        protected void RemovePointerData(PointerEventData data) { this.m_PointerData.Remove(data.pointerId); }

        protected PointerEventData GetLastPointerEventData(int id)
        {
            PointerEventData data;
            this.GetPointerData(id, out data, false);
            return data;
        }

        public override bool IsPointerOverGameObject(int pointerId)
        {
            var last = this.GetLastPointerEventData(pointerId);
            return last != null && last.pointerEnter != null;
        }

        protected void ClearSelection()
        {
            var baseEventData = this.GetBaseEventData();
            foreach (var p in this.m_PointerData.Values) this.HandlePointerExitAndEnter(p, null);
            this.m_PointerData.Clear();
            var es = this.eventSystem;
            if (es != null) es.SetSelectedGameObject(null, baseEventData);
        }

        protected void DeselectIfSelectionChanged(GameObject currentOverGo, BaseEventData pointerEvent)
        {
            var selectHandlerGO = ExecuteEvents.GetEventHandler<ISelectHandler>(currentOverGo);
            var es = this.eventSystem;
            if (es != null && selectHandlerGO != es.currentSelectedGameObject) es.SetSelectedGameObject(null, pointerEvent);
        }

        /// <summary>The left mouse pointer's data for this frame, raycast against the UI.</summary>
        protected virtual PointerEventData GetMousePointerEventData(out bool pressed, out bool released)
        {
            PointerEventData data;
            bool created = this.GetPointerData(kMouseLeftId, out data, true);
            data.Reset();
            Vector2 pos = this.input.mousePosition;
            if (created) data.position = pos;
            data.delta = pos - data.position;
            data.position = pos;
            data.scrollDelta = this.input.mouseScrollDelta;
            data.button = PointerEventData.InputButton.Left;
            var es = this.eventSystem;
            if (es != null) es.RaycastAll(data, this.m_RaycastResultCache);
            var raycast = FindFirstRaycast(this.m_RaycastResultCache);
            data.pointerCurrentRaycast = raycast;
            this.m_RaycastResultCache.Clear();
            pressed = this.input.GetMouseButtonDown(0);
            released = this.input.GetMouseButtonUp(0);
            return data;
        }

        protected virtual void ProcessMove(PointerEventData pointerEvent)
        {
            this.HandlePointerExitAndEnter(pointerEvent, pointerEvent.pointerCurrentRaycast.gameObject);
        }

        protected virtual void ProcessDrag(PointerEventData pointerEvent)
        {
            if (!pointerEvent.IsPointerMoving() || pointerEvent.pointerDrag == null) return;
            var es = this.eventSystem;
            float threshold = es != null ? es.pixelDragThreshold : 10f;
            if (!pointerEvent.dragging && (!pointerEvent.useDragThreshold || (pointerEvent.pressPosition - pointerEvent.position).sqrMagnitude >= threshold * threshold))
            {
                ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.beginDragHandler);
                pointerEvent.dragging = true;
            }
            if (pointerEvent.dragging)
            {
                if (pointerEvent.pointerPress != pointerEvent.pointerDrag)
                {
                    ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
                    pointerEvent.eligibleForClick = false;
                    pointerEvent.pointerPress = null;
                    pointerEvent.rawPointerPress = null;
                }
                ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.dragHandler);
            }
        }

        public override string ToString() { return "<b>Pointer Input Module of type: </b>" + this.GetType(); }
    }

    public class StandaloneInputModule : PointerInputModule
    {
        public bool forceModuleActive { get; set; }

        public override bool IsModuleSupported() { return this.forceModuleActive || this.input.mousePresent || this.input.touchSupported; }

        public override void ActivateModule()
        {
            base.ActivateModule();
            var es = this.eventSystem;
            if (es == null) return;
            var toSelect = es.currentSelectedGameObject ?? es.firstSelectedGameObject;
            es.SetSelectedGameObject(toSelect, this.GetBaseEventData());
        }

        public override void DeactivateModule()
        {
            base.DeactivateModule();
            this.ClearSelection();
        }

        /// <summary>
        /// Only the left mouse button is handled here. Unity's StandaloneInputModule also handles
        /// touches, sends move, submit and cancel to the selected object, and handles mouse input
        /// only when a mouse is present.
        /// </summary>
        public override void Process()
        {
            var es = this.eventSystem;
            if (es == null) return;
            if (es.currentSelectedGameObject != null)
                ExecuteEvents.Execute(es.currentSelectedGameObject, this.GetBaseEventData(), ExecuteEvents.updateSelectedHandler);
            this.ProcessMouseEvent();
        }

        protected void ProcessMouseEvent() { this.ProcessMouseEvent(0); }

        /// <summary>
        /// This stub ignores id and always reads the left button. Unity processes the left, right
        /// and middle buttons, each with its own pointer data.
        /// </summary>
        protected void ProcessMouseEvent(int id)
        {
            bool pressed, released;
            var data = this.GetMousePointerEventData(out pressed, out released);
            this.ProcessMousePress(data, pressed, released);
            this.ProcessMove(data);
            this.ProcessDrag(data);
            if (!Mathf.Approximately(data.scrollDelta.sqrMagnitude, 0f))
                ExecuteEvents.ExecuteHierarchy(ExecuteEvents.GetEventHandler<IScrollHandler>(data.pointerCurrentRaycast.gameObject), data, ExecuteEvents.scrollHandler);
        }

        protected void ProcessMousePress(PointerEventData pointerEvent, bool pressed, bool released)
        {
            var currentOverGo = pointerEvent.pointerCurrentRaycast.gameObject;
            if (pressed)
            {
                pointerEvent.eligibleForClick = true;
                pointerEvent.delta = Vector2.zero;
                pointerEvent.dragging = false;
                pointerEvent.useDragThreshold = true;
                pointerEvent.pressPosition = pointerEvent.position;
                pointerEvent.pointerPressRaycast = pointerEvent.pointerCurrentRaycast;
                this.DeselectIfSelectionChanged(currentOverGo, pointerEvent);

                var newPressed = ExecuteEvents.ExecuteHierarchy(currentOverGo, pointerEvent, ExecuteEvents.pointerDownHandler);
                if (newPressed == null) newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);

                float time = Time.unscaledTime;
                if (newPressed == pointerEvent.lastPress && time - pointerEvent.clickTime < 0.3f) pointerEvent.clickCount++;
                else pointerEvent.clickCount = 1;
                pointerEvent.clickTime = time;

                pointerEvent.pointerPress = newPressed;
                pointerEvent.rawPointerPress = currentOverGo;
                pointerEvent.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(currentOverGo);
                if (pointerEvent.pointerDrag != null) ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.initializePotentialDrag);
            }

            if (released)
            {
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
                var pointerUpHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
                if (pointerEvent.pointerPress != null && pointerEvent.pointerPress == pointerUpHandler && pointerEvent.eligibleForClick)
                    ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerClickHandler);
                else if (pointerEvent.pointerDrag != null && pointerEvent.dragging)
                    ExecuteEvents.ExecuteHierarchy(currentOverGo, pointerEvent, ExecuteEvents.dropHandler);

                pointerEvent.eligibleForClick = false;
                pointerEvent.pointerPress = null;
                pointerEvent.rawPointerPress = null;
                if (pointerEvent.pointerDrag != null && pointerEvent.dragging)
                    ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.endDragHandler);
                pointerEvent.dragging = false;
                pointerEvent.pointerDrag = null;

                if (currentOverGo != pointerEvent.pointerEnter)
                {
                    this.HandlePointerExitAndEnter(pointerEvent, null);
                    this.HandlePointerExitAndEnter(pointerEvent, currentOverGo);
                }
            }
        }
    }

    public class EventTrigger : MonoBehaviour,
        IPointerEnterHandler, IPointerExitHandler, IDragHandler, IDropHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, ISelectHandler, IDeselectHandler, IScrollHandler, IMoveHandler, IUpdateSelectedHandler,
        IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get { return this.m_Delegates ?? (this.m_Delegates = new List<Entry>()); }
            set { this.m_Delegates = value; }
        }

        private void Run(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var e in this.triggers)
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { this.Run(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { this.Run(EventTriggerType.PointerExit, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { this.Run(EventTriggerType.Drag, eventData); }
        public virtual void OnDrop(PointerEventData eventData) { this.Run(EventTriggerType.Drop, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { this.Run(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { this.Run(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { this.Run(EventTriggerType.PointerClick, eventData); }
        public virtual void OnSelect(BaseEventData eventData) { this.Run(EventTriggerType.Select, eventData); }
        public virtual void OnDeselect(BaseEventData eventData) { this.Run(EventTriggerType.Deselect, eventData); }
        public virtual void OnScroll(PointerEventData eventData) { this.Run(EventTriggerType.Scroll, eventData); }
        public virtual void OnMove(AxisEventData eventData) { this.Run(EventTriggerType.Move, eventData); }
        public virtual void OnUpdateSelected(BaseEventData eventData) { this.Run(EventTriggerType.UpdateSelected, eventData); }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { this.Run(EventTriggerType.InitializePotentialDrag, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { this.Run(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { this.Run(EventTriggerType.EndDrag, eventData); }
        public virtual void OnSubmit(BaseEventData eventData) { this.Run(EventTriggerType.Submit, eventData); }
        public virtual void OnCancel(BaseEventData eventData) { this.Run(EventTriggerType.Cancel, eventData); }
    }
}
