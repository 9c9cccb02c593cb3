/*
 * Turns Rewired mouse input into a queue of snapshot events and hands them to static listener
 * events once per processing pass. The button and wheel delegates registered in InitRewired, and
 * the position poll in Update, change one live MouseEventData and call AddEvent. AddEvent copies
 * that live data into a pooled instance and appends the copy to eventsToExecute. ProcessInput only
 * raises a flag; LateUpdate then drains the queue through ProcessMouse, which can throw away the
 * whole queue when a click or press lands on certain UI, and returns each instance to the pool.
 * Move and scroll notifications skip the queue and fire at once, and the static Initialize must
 * run after Awake has set instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Components.Events;
using BRINOLIO.Database.Input;
using BRINOLIO.UI.EditorTools.Components;
using BRINOLIO.UI.Gameplay.HUD;

namespace BRINOLIO.Gameplay.Modules.Input
{
    public class MouseInputModule : AdvancedWindowSystemInputModule
    {
        /// <summary>
        /// Set by ProcessInput and cleared by LateUpdate after one ProcessMouse call, so LateUpdate
        /// drains the queue at most once per frame and only after ProcessInput was called.
        /// </summary>
        private bool processInput;
        
        /// <summary>
        /// True only when player 0 reported a mouse and the seven delegates were registered;
        /// ClearDelegates and UpdateMousePos check it before touching Rewired.
        /// </summary>
        private bool isRewiredInited;
        /// <summary>
        /// Remembers across OnDisable whether delegates were registered, because ClearDelegates
        /// resets isRewiredInited; OnEnable registers them again only when this is set.
        /// </summary>
        private bool wasRewiredInited;
        private Rewired.Player rewiredPlayer;
        
        /// <summary>
        /// isEditor is computed on the first processed click or press while Battle.current exists,
        /// and stays cached until Restart clears this flag.
        /// </summary>
        private bool isEditorFlagInited;
        private bool isEditor;
        
        /// <summary>
        /// Free MouseEventData instances. InitEventPool seeds ten, AddEvent allocates a new one
        /// when the pool is empty, and processed or discarded events come back here, so the pool
        /// can grow past ten.
        /// </summary>
        private readonly LinkedList<MouseInputModule.MouseEventData> eventPool = new LinkedList<MouseInputModule.MouseEventData>();
        /// <summary>
        /// Snapshots waiting for ProcessMouse, in arrival order; each is a separate copy, so later
        /// changes to the live data do not alter queued events.
        /// </summary>
        private readonly LinkedList<MouseInputModule.MouseEventData> eventsToExecute = new LinkedList<MouseInputModule.MouseEventData>();
        /// <summary>
        /// The single live state that every handler changes before queuing; it carries button bits,
        /// the drag flag and the last position between frames and is never queued itself.
        /// </summary>
        private readonly MouseInputModule.MouseEventData mouseEventData = new MouseInputModule.MouseEventData();

        public override bool IsModuleSupported()
        {
            return false;
        }

        public static MouseInputModule instance { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // The instance that ran Awake most recently is the one the static Initialize reaches
            // through this property.
            MouseInputModule.instance = this;
        }

        public static void Initialize()
        {
            // Throws if no instance has run Awake yet, since instance is still null.
            MouseInputModule.instance.Initialize_INTERNAL();
        }

        private void Initialize_INTERNAL()
        {
            this.InitRewired();
            this.InitEventPool();
        }

        private void InitEditorFlag()
        {
            if (this.isEditorFlagInited == true)
            {
                return;
            }

            // Without a battle the flag stays uninitialised, so the check repeats on the next
            // click or press.
            if (Battle.current == null)
            {
                return;
            }
            
            this.isEditor = Battle.current.HasMode(Battle.Mode.Editor);
            this.isEditorFlagInited = true;
        }

        private void InitEventPool()
        {
            // Ten is only the starting size; AddEvent allocates more on demand.
            const int poolSize = 10;
            for (int i = 0; i < poolSize; i++)
            {
                var eventData = new MouseInputModule.MouseEventData();
                this.eventPool.AddLast(eventData);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Registers again only when delegates were live at disable time; the pool is not
            // refilled here, so AddEvent allocates until instances are returned.
            if (this.wasRewiredInited == true)
            {
                this.wasRewiredInited = false;
                this.InitRewired();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Captured before ClearDelegates, which resets isRewiredInited to false.
            this.wasRewiredInited = this.isRewiredInited;
            this.ClearDelegates();
            // Clearing both lists discards any unprocessed events along with the pooled instances.
            this.eventPool.Clear();
            this.eventsToExecute.Clear();
        }
        
        public void Restart()
        {
            // Delegates must be removed before the flags are reset, because ClearDelegates does
            // nothing once isRewiredInited is false; resetting isEditorFlagInited makes the next
            // click read the battle mode again.
            this.ClearDelegates();

            this.eventPool.Clear();
            this.eventsToExecute.Clear();

            this.isRewiredInited = false;
            this.isEditorFlagInited = false;

            this.InitRewired();
            this.InitEventPool();
        }

        private void AddEvent(MouseEventData origin, MouseEventData.MouseEventType eventType)
        {
            // While any touch is active, every mouse event is dropped, releases included.
            if (MouseInputModule.CheckTouch() == true)
            {
                return;
            }

            // Only these four types are bounds-checked; Up and EndDrag are always queued. For
            // example, a Down at (-5, 300) is dropped, while an Up at the same point still reaches
            // listeners.
            var isMoveEvent = (eventType == MouseEventData.MouseEventType.BeginDrag ||
                               eventType == MouseEventData.MouseEventType.Drag ||
                               eventType == MouseEventData.MouseEventType.Down ||
                               eventType == MouseEventData.MouseEventType.Click);

            if (isMoveEvent == true)
            {
                // The bounds are inclusive, so an x equal to Screen.width passes.
                if (origin.position.x < 0 ||
                    origin.position.x > Screen.width ||
                    origin.position.y < 0 ||
                    origin.position.y > Screen.height)
                {
                    return;
                }
            }
            
            MouseEventData mouseEventData;
            if (this.eventPool.Count == 0)
            {
                mouseEventData = new MouseInputModule.MouseEventData();
            }
            else
            {
                mouseEventData = this.eventPool.First.Value;
                this.eventPool.RemoveFirst();
            }
            
            // Clone copies every field, then the type is overwritten with the requested one, so
            // the live data's own mouseEventType is never relied on.
            mouseEventData.Clone(origin);
            mouseEventData.mouseEventType = eventType;

            this.eventsToExecute.AddLast(mouseEventData);
        }

        private void InitRewired()
        {
            if (this.isRewiredInited == true)
            {
                return;
            }
            
            // If player 0 has no mouse, isRewiredInited stays false and no delegate is registered,
            // though rewiredPlayer stays assigned; the next InitRewired call, such as from
            // Restart, tries again.
            this.rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
            this.isRewiredInited = this.rewiredPlayer.controllers.hasMouse;
            
            if (this.isRewiredInited == false)
            {
                return;
            }
            // Actions are looked up by name on each registration, and every delegate is attached
            // to Rewired's Update loop type.
            var leftClickActionId = Rewired.ReInput.mapping.GetActionId("LeftClick");
            var rightClickActionId = Rewired.ReInput.mapping.GetActionId("RightClick");
            var mouseWheelActionId = Rewired.ReInput.mapping.GetActionId("MouseWheel");
            this.rewiredPlayer.AddInputEventDelegate(this.OnLeftMousePressed, Rewired.UpdateLoopType.Update, (Rewired.InputActionEventType)3, leftClickActionId);
            this.rewiredPlayer.AddInputEventDelegate(this.OnLeftMouseDoublePressed, Rewired.UpdateLoopType.Update, (Rewired.InputActionEventType)6, leftClickActionId);
            this.rewiredPlayer.AddInputEventDelegate(this.OnLeftMouseReleased, Rewired.UpdateLoopType.Update, (Rewired.InputActionEventType)4, leftClickActionId);
            this.rewiredPlayer.AddInputEventDelegate(this.OnRightMousePressed, Rewired.UpdateLoopType.Update, (Rewired.InputActionEventType)3, rightClickActionId);
            this.rewiredPlayer.AddInputEventDelegate(this.OnRightMouseDoublePressed, Rewired.UpdateLoopType.Update, (Rewired.InputActionEventType)6, rightClickActionId);
            this.rewiredPlayer.AddInputEventDelegate(this.OnRightMouseReleased, Rewired.UpdateLoopType.Update, (Rewired.InputActionEventType)4, rightClickActionId);
            this.rewiredPlayer.AddInputEventDelegate(this.OnMouseWheel, Rewired.UpdateLoopType.Update, (Rewired.InputActionEventType)33, mouseWheelActionId);
        }

        private void ClearDelegates()
        {
            // When no mouse was found this returns early, so rewiredPlayer is left assigned.
            if (this.isRewiredInited == false ||
                this.rewiredPlayer == null)
            {
                return;
            }

            this.rewiredPlayer.RemoveInputEventDelegate(this.OnLeftMousePressed);
            this.rewiredPlayer.RemoveInputEventDelegate(this.OnLeftMouseDoublePressed);
            this.rewiredPlayer.RemoveInputEventDelegate(this.OnLeftMouseReleased);
            this.rewiredPlayer.RemoveInputEventDelegate(this.OnRightMousePressed);
            this.rewiredPlayer.RemoveInputEventDelegate(this.OnRightMouseDoublePressed);
            this.rewiredPlayer.RemoveInputEventDelegate(this.OnRightMouseReleased);
            this.rewiredPlayer.RemoveInputEventDelegate(this.OnMouseWheel);

            // Clearing both makes UpdateMousePos stop polling until InitRewired succeeds again.
            this.rewiredPlayer = null;
            this.isRewiredInited = false;
        }

        private void Update()
        {
            // Scroll is reset each frame so a wheel value set by OnMouseWheel is not copied into
            // snapshots queued by later events.
            this.mouseEventData.verticalScroll = 0f;
            
            this.UpdateMousePos();
        }

        private void UpdateMousePos()
        {
            if (this.rewiredPlayer == null ||
                this.isRewiredInited == false ||
                this.rewiredPlayer.controllers == null)
            {
                return;
            }
            
            var mouse = this.rewiredPlayer.controllers.Mouse;
            var screenPos = mouse.screenPosition;
            
            // if mouse position not changed
            if ((this.mouseEventData.position - screenPos).sqrMagnitude < 0.001f)
            {
                // The threshold is on squared distance, so moves shorter than about 0.032 pixels
                // are ignored: from (100, 100) to (100.02, 100) gives 0.0004 and returns here.
                return;
            }

            // Any real movement marks keyboard and mouse as the last input source.
            JoystickInputModule.lastInputSource = InputSource.KeyboardAndMouse;

            this.mouseEventData.position = screenPos;

            try
            {
                // The move goes to listeners at once, outside the queue and the UI filtering in
                // ProcessMouse.
                onMoveEvent.Invoke(this.mouseEventData);
                
                var leftButton = mouse.GetButton(0);
                var rightButton = mouse.GetButton(1);
                // Drag state comes from polling buttons 0 and 1 directly, not from the press
                // delegates, and either button held counts.
                var isMouseDragging = (leftButton || rightButton);
                
                // A change of held state queues BeginDrag or EndDrag, and staying held while
                // moving queues Drag. A press without movement never gets here, because the
                // position check returns first.
                if (this.mouseEventData.isDragging != isMouseDragging)
                {
                    this.mouseEventData.isDragging = isMouseDragging;
                    
                    if (this.mouseEventData.isDragging == true)
                    {
                        AddEvent(this.mouseEventData, MouseEventData.MouseEventType.BeginDrag);
                    }
                    else
                    {
                        AddEvent(this.mouseEventData, MouseEventData.MouseEventType.EndDrag);
                    }
                }
                else if (this.mouseEventData.isDragging == true)
                {
                    AddEvent(this.mouseEventData, MouseEventData.MouseEventType.Drag);
                }
            }
            catch (Exception ex)
            {
                // An exception from a listener is logged instead of leaving Update; if the move
                // listener fails, the drag checks after it are skipped for that frame.
                Debug.LogError(ex.Message);
                Debug.LogError(ex.StackTrace);
            }
        }

        private static bool CheckTouch()
        {
            // Any active touch counts, so mixed touch and mouse input drops mouse events.
            return UnityEngine.Input.touchCount > 0;
        }

        private void OnLeftMousePressed(Rewired.InputActionEventData inputActionEventData)
        {
            this.mouseEventData.isLeftButtonPressed = true;
            this.mouseEventData.isDoubleClick = false;
            // Both positions come from the event's own player mouse, so the Down snapshot records
            // where the press began.
            this.mouseEventData.position = inputActionEventData.player.controllers.Mouse.screenPosition;
            this.mouseEventData.mouseDownPosition = inputActionEventData.player.controllers.Mouse.screenPosition;
            this.mouseEventData.actionButton = PointerEventData.InputButton.Left;
            
            AddEvent(this.mouseEventData, MouseEventData.MouseEventType.Down);
        }

        private void OnLeftMouseDoublePressed(Rewired.InputActionEventData inputActionEventData)
        {
            this.mouseEventData.position = inputActionEventData.player.controllers.Mouse.screenPosition;
            this.mouseEventData.mouseDownPosition = inputActionEventData.player.controllers.Mouse.screenPosition;
            this.mouseEventData.isLeftButtonPressed = true;
            // A double press queues a Click, not a Down, with isDoubleClick set.
            this.mouseEventData.isDoubleClick = true;
            this.mouseEventData.actionButton = PointerEventData.InputButton.Left;
            
            AddEvent(this.mouseEventData, MouseEventData.MouseEventType.Click);
        }

        private void OnLeftMouseReleased(Rewired.InputActionEventData inputActionEventData)
        {
            this.mouseEventData.position = inputActionEventData.player.controllers.Mouse.screenPosition;
            this.mouseEventData.actionButton = PointerEventData.InputButton.Left;

            // A release ends a drag instead of clicking; otherwise it queues a Click. After a
            // double press, that Click is cloned while isDoubleClick is still true, so listeners
            // see two double-click Clicks for one double press.
            if (this.mouseEventData.isDragging == true)
            {
                this.mouseEventData.isDragging = false;
                
                AddEvent(this.mouseEventData, MouseEventData.MouseEventType.EndDrag);
            }
            else
            {
                AddEvent(this.mouseEventData, MouseEventData.MouseEventType.Click);
            }

            // The flags are cleared before Up is queued, so the Up snapshot no longer shows the
            // left button as pressed.
            this.mouseEventData.isLeftButtonPressed = false;
            this.mouseEventData.isDoubleClick = false;

            AddEvent(this.mouseEventData, MouseEventData.MouseEventType.Up);
        }
        
        private void OnRightMousePressed(Rewired.InputActionEventData inputActionEventData)
        {
            this.mouseEventData.isRightButtonPressed = true;
            this.mouseEventData.isDoubleClick = false;
            this.mouseEventData.actionButton = PointerEventData.InputButton.Right;
            
            AddEvent(this.mouseEventData, MouseEventData.MouseEventType.Down);
        }
        
        private void OnRightMouseDoublePressed(Rewired.InputActionEventData inputActionEventData)
        {
            this.mouseEventData.isRightButtonPressed = true;
            this.mouseEventData.isDoubleClick = true;
            this.mouseEventData.actionButton = PointerEventData.InputButton.Right;
            
            AddEvent(this.mouseEventData, MouseEventData.MouseEventType.Click);
        }
        
        private void OnRightMouseReleased(Rewired.InputActionEventData inputActionEventData)
        {
            this.mouseEventData.actionButton = PointerEventData.InputButton.Right;

            // An exact comparison, so the release clicks only when right is the only held button:
            // with left and right both held, pressedButton is 3 and no Click is queued. Unlike the
            // left release, this path never queues EndDrag and leaves isDragging unchanged.
            if (this.mouseEventData.pressedButton == MouseEventData.Button.Right)
            {
                AddEvent(this.mouseEventData, MouseEventData.MouseEventType.Click);
            }

            this.mouseEventData.isRightButtonPressed = false;
            this.mouseEventData.isDoubleClick = false;

            AddEvent(this.mouseEventData, MouseEventData.MouseEventType.Up);
        }
        
        private void OnMouseWheel(Rewired.InputActionEventData inputActionEventData)
        {
            this.mouseEventData.position = inputActionEventData.player.controllers.Mouse.screenPosition;
            // Scroll is delivered at once rather than queued, and the value stays set only until
            // the next Update resets it.
            this.mouseEventData.verticalScroll = inputActionEventData.GetAxis();

            try
            {
                MouseInputModule.onScrollEvent.Invoke(this.mouseEventData);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                Debug.LogError(ex.StackTrace);
            }
        }

        public void LateUpdate()
        {
            if (this.processInput == false)
            {
                return;
            }

            // Runs after the Update handlers have queued this frame's events.
            this.ProcessMouse();
            this.processInput = false;
        }

        public override void ProcessInput()
        {
            // Defers dispatch to LateUpdate rather than processing here.
            this.processInput = true;
        }

        public void ProcessMouse()
        {
            var node = this.eventsToExecute.First;
            if (node == null)
            {
                return;
            }

            // When the current module is not a WindowSystemInputModule, nothing is dispatched and
            // the events stay queued for a later pass.
            if (EventSystem.current.currentInputModule is WindowSystemInputModule)
            {
                while (node != null)
                {
                    if (Battle.current != null)
                    {
                        // Only Click and Down events are filtered by what the pointer is over;
                        // every other type passes straight through.
                        if (node.Value.mouseEventType == MouseInputModule.MouseEventData.MouseEventType.Click ||
                            node.Value.mouseEventType == MouseInputModule.MouseEventData.MouseEventType.Down)
                        {
                            this.InitEditorFlag();

                            // Uses the module's current raycast, taken for each checked event, not
                            // the position stored in the event.
                            var raycast = (EventSystem.current.currentInputModule as WindowSystemInputModule).GetCurrentRaycast(-1);
                            var raycastingGameObject = raycast.gameObject;
                            if (raycastingGameObject != null)
                            {
                                // In gameplay, presses over the building menu are swallowed; in
                                // editor mode, presses over the villages or zones panels are.
                                if (!this.isEditor)
                                {
                                    var buildingMenu = ME.Utilities.FindReferenceParent<BuildingMenuComponent>(raycastingGameObject);
                                    if (buildingMenu != null)
                                    {
                                        // Block true clicks only
                                        this.MoveNodesFromExecuteToPool();
                                        return;
                                    }
                                }
                                else
                                {
                                    var villagePanelComponent = ME.Utilities.FindReferenceParent<VillagesComponent>(raycastingGameObject);
                                    var zonesComponent = ME.Utilities.FindReferenceParent<ZonesComponent>(raycastingGameObject);
                                    if (villagePanelComponent != null || zonesComponent != null)
                                    {
                                        // Block true clicks only
                                        this.MoveNodesFromExecuteToPool();
                                        return;
                                    }
                                }

                                // Standard buttons and input fields block in both modes.
                                var nativeButton = ME.Utilities.FindReferenceParent<UnityEngine.UI.Button>(raycastingGameObject);
                                var windowInputFieldButton = ME.Utilities.FindReferenceParent<InputFieldComponent>(raycastingGameObject);
                                if (nativeButton != null || windowInputFieldButton != null)
                                {
                                    // Blocking discards every event still queued, not only this
                                    // one, and resets the live drag and button state.
                                    this.MoveNodesFromExecuteToPool();
                                    return;
                                }
                            }
                        }
                    }
                    
                    // Execute returns false only for a type outside the enum, in which case the
                    // last input source is left unchanged.
                    if (node.Value.Execute() == true)
                    {
                        JoystickInputModule.lastInputSource = InputSource.KeyboardAndMouse;
                    }

                    // The instance goes back to the pool as soon as it is handled, so listeners
                    // must not keep a reference: a later AddEvent overwrites it.
                    this.eventPool.AddLast(node.Value);
                    this.eventsToExecute.RemoveFirst();

                    node = this.eventsToExecute.First;
                }
                
                return;
            }
        }

        private void MoveNodesFromExecuteToPool()
        {
            // Resets the live state so a swallowed press leaves no button bit or drag flag behind;
            // if a button is still held, the next move raises BeginDrag again.
            this.mouseEventData.pressedButton = default(MouseEventData.Button);
            this.mouseEventData.isDoubleClick = false;
            this.mouseEventData.isDragging = false;
            while (this.eventsToExecute.Count > 0)
            {
                this.eventPool.AddLast(this.eventsToExecute.First.Value);
                this.eventsToExecute.RemoveFirst();
            }
        }

        /// <summary>
        /// These are static and shared by all instances. Queued snapshots reach them through
        /// Execute, while the poll and wheel handlers also invoke onMoveEvent and onScrollEvent
        /// directly.
        /// </summary>
        public static ComponentEvent<MouseInputModule.MouseEventData> onDownEvent = new ComponentEvent<MouseInputModule.MouseEventData>();
        public static ComponentEvent<MouseInputModule.MouseEventData> onClickEvent = new ComponentEvent<MouseInputModule.MouseEventData>();
        public static ComponentEvent<MouseInputModule.MouseEventData> onUpEvent = new ComponentEvent<MouseInputModule.MouseEventData>();

        public static ComponentEvent<MouseInputModule.MouseEventData> onMoveEvent = new ComponentEvent<MouseInputModule.MouseEventData>();

        public static ComponentEvent<MouseInputModule.MouseEventData> onBeginDragEvent = new ComponentEvent<MouseInputModule.MouseEventData>();
        public static ComponentEvent<MouseInputModule.MouseEventData> onDragEvent = new ComponentEvent<MouseInputModule.MouseEventData>();
        public static ComponentEvent<MouseInputModule.MouseEventData> onEndDragEvent = new ComponentEvent<MouseInputModule.MouseEventData>();

        public static ComponentEvent<MouseInputModule.MouseEventData> onScrollEvent = new ComponentEvent<MouseInputModule.MouseEventData>();

        /// <summary>
        /// Holds one mouse state: positions, wheel value, a bit set of held buttons, and flags for
        /// double click and drag. The module keeps one live instance and queues copies of it.
        /// </summary>
        public class MouseEventData
        {
            public MouseEventType mouseEventType;

            //Position
            public Vector2 position;
            //Position in the moment a mouse down event was triggered
            public Vector2 mouseDownPosition;
            //Vertical Scroll value
            public float verticalScroll;
            //Left, Right, Middle Button
            public Button pressedButton;
            //Is Left Button Pressed
            public bool isLeftButtonPressed
            {
                get
                {
                    // Tests the Left bit of pressedButton; the Right and Middle properties work
                    // the same way with their own bits.
                    return ((byte)this.pressedButton & (byte)Button.Left) != 0;
                }
                set
                {
                    SetButtonState(Button.Left, value);
                }
            }
            //Is Right Button Pressed
            public bool isRightButtonPressed
            {
                get
                {
                    return ((byte)this.pressedButton & (byte)Button.Right) != 0;
                }
                set
                {
                    SetButtonState(Button.Right, value);
                }
            }
            //Is Middle Button Pressed
            public bool isMiddleButtonPressed
            {
                get
                {
                    return ((byte)this.pressedButton & (byte)Button.Middle) != 0;
                }
                set
                {
                    SetButtonState(Button.Middle, value);
                }
            }
            //Is Double Click performed
            public bool isDoubleClick;
            //Is Dragging performed
            public bool isDragging;
            
            /// <summary>
            /// The button whose handler produced the snapshot, kept apart from the held-button
            /// bits; a release does not clear it.
            /// </summary>
            public PointerEventData.InputButton actionButton;

            /// <summary>
            /// True if any bit of the mask is held: with Left and Right held (3), a mask of Left
            /// and Middle (5) gives 3 &amp; 5 = 1, so true.
            /// </summary>
            public bool CheckAnyButton(Button button)
            {
                return ((byte)this.pressedButton & (byte)button) != 0;
            }
            
            /// <summary>
            /// True only if every bit of the mask is held: the same 3 and 5 give 1, not 5, so
            /// false.
            /// </summary>
            public bool CheckAllButtons(Button button)
            {
                return ((byte)this.pressedButton & (byte)button) == (byte)button;
            }

            public void SetButtonState(Button button, bool pressed)
            {
                if (pressed == true)
                {
                    // Pressing ORs the bit in and releasing masks it out, so other held buttons
                    // are untouched and repeating either call changes nothing.
                    this.pressedButton = (Button)((byte)this.pressedButton | (byte)button);
                }
                else
                {
                    this.pressedButton = (Button)((byte)this.pressedButton & ~(byte)button);
                }
            }

            /// <summary>
            /// Copies all eight fields, giving a snapshot that does not change when the source is
            /// changed later.
            /// </summary>
            public void Clone(MouseEventData mouseEventData)
            {
                this.mouseEventType = mouseEventData.mouseEventType;
                // cur position
                this.position = mouseEventData.position;
                // mouse down pos
                this.mouseDownPosition = mouseEventData.mouseDownPosition;
                this.verticalScroll = mouseEventData.verticalScroll;
                this.pressedButton = mouseEventData.pressedButton;
                this.isDoubleClick = mouseEventData.isDoubleClick;
                this.isDragging = mouseEventData.isDragging;
                this.actionButton = mouseEventData.actionButton;
            }

            public bool Execute()
            {
                // Each defined type maps to the static event of the same name and returns true.
                switch (this.mouseEventType)
                {
                    case MouseEventType.Click:
                        MouseInputModule.onClickEvent.Invoke(this);
                        return true;
                    case MouseEventType.Down:
                        MouseInputModule.onDownEvent.Invoke(this);
                        return true;
                    case MouseEventType.Up:
                        MouseInputModule.onUpEvent.Invoke(this);
                        return true;
                    case MouseEventType.BeginDrag:
                        MouseInputModule.onBeginDragEvent.Invoke(this);
                        return true;
                    case MouseEventType.Drag:
                        MouseInputModule.onDragEvent.Invoke(this);
                        return true;
                    case MouseEventType.EndDrag:
                        MouseInputModule.onEndDragEvent.Invoke(this);
                        return true;
                    case MouseEventType.Move:
                        MouseInputModule.onMoveEvent.Invoke(this);
                        return true;
                    case MouseEventType.Scroll:
                        MouseInputModule.onScrollEvent.Invoke(this);
                        return true;
                }
                
                return false;
            }

            /// <summary>
            /// The values are distinct bits, so several held buttons fit in one byte at once.
            /// </summary>
            public enum Button : byte
            {
                Left = 1,
                Right = 2,
                Middle = 4
            }

            public enum MouseEventType
            {
                Down,
                /// <summary>
                /// Mouse click
                /// </summary>
                Click,
                Up,
                /// <summary>
                /// This class raises moves directly through onMoveEvent; a queued Move would still
                /// be dispatched by Execute.
                /// </summary>
                Move,
                /// <summary>
                /// Invokes when the mouse starts to drag
                /// </summary>
                BeginDrag,
                /// <summary>
                /// Invokes when the mouse drags
                /// </summary>
                Drag,
                /// <summary>
                /// Invokes when the mouse stops dragging
                /// </summary>
                EndDrag,
                /// <summary>
                /// Invokes when the mouse scroll performed
                /// </summary>
                Scroll
            }
        }
    }
}
