/*
 * Bridges Rewired controller input into the game's battle and player input code, while the
 * module's own ProcessInput does nothing. Awake stores the single static instance and the default
 * input source, and the static Initialize must then run to create the InputHandler and set up
 * Rewired. Each Update during a started battle raises onUpdate, which drives axis listeners that
 * send Down, Up and Analog JoystickEventData to the battle root, while InitInputForPlayer
 * subscribes button events that reach a PlayerInput. Connect and disconnect handlers re-init
 * player input, choose lastInputSource and reset Mode, which broadcasts through
 * Manager.onModeChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ME.Events;
using BRINOLIO.Database.Input;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Input;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

namespace  BRINOLIO.Gameplay.Modules.Input
{
    public partial class JoystickInputModule : AdvancedWindowSystemInputModule
    {
        /// <summary>
        /// Payload type of the four static connect and disconnect events, carrying Rewired's
        /// controller status arguments.
        /// </summary>
        public class ControllerStateChanged : SimpleEvent<ControllerStatusChangedEventArgs> {}

        /// <summary>
        /// Parameterless event type, used for onAnyKeyPressed.
        /// </summary>
        public class CommonEvent : SimpleEvent {}

        /// <summary>
        /// Turns one or two Rewired axis actions into JoystickEventData for a single game action,
        /// subscribing itself to the module's onUpdate when constructed so it runs once per frame
        /// during a started battle.
        /// </summary>
        private class AxisInputListener
        {
            private readonly JoystickInputModule module;
            private readonly Rewired.Player player;

            /// <summary>
            /// Action ids are looked up only for non-empty names; an axis whose name is null or
            /// empty keeps its listen flag false and reads as 0 every frame.
            /// </summary>
            private readonly int horizontalAxisActionId;
            private readonly bool listenHorizontalAxis;
            private readonly int verticalAxisActionId;
            private readonly bool listenVerticalAxis;

            private readonly BRINOLIO.Database.Input.Action action;

            /// <summary>
            /// Magnitude either axis must reach, in absolute value, for the stick to count as
            /// pressed; 0.1 by default.
            /// </summary>
            private readonly float threshold;

            /// <summary>
            /// Filtered stick position from the previous frame; it is both the starting point for
            /// rate limiting and the basis for detecting press and release edges.
            /// </summary>
            private Vector2 prevValue;

            public AxisInputListener(Rewired.Player player, JoystickInputModule module, string horizontalAxisActionName, string verticalAxisActionName, BRINOLIO.Database.Input.Action action, float threshold = 0.1f)
            {
                this.module = module;
                this.player = player;
                if (!string.IsNullOrEmpty(verticalAxisActionName))
                {
                    this.listenVerticalAxis = true;
                    this.verticalAxisActionId = ReInput.mapping.GetActionId(verticalAxisActionName);
                }
                if (!string.IsNullOrEmpty(horizontalAxisActionName))
                {
                    this.listenHorizontalAxis = true;
                    this.horizontalAxisActionId = ReInput.mapping.GetActionId(horizontalAxisActionName);
                }
                this.action = action;
                this.threshold = threshold;

                this.module.onUpdate.AddListener(this.OnInputUpdate);
            }

            /// <summary>
            /// Limits how fast the reported position may move to 25 units per second: squared
            /// distance over deltaTime squared is the squared speed, compared with 25 squared.
            /// Below it the raw value is accepted; otherwise the stored position steps 25 *
            /// deltaTime toward the raw value and that result is written back. For example, with
            /// deltaTime 0.02 and an axis jumping from 0 to 1, the squared speed is 1 / 0.0004 =
            /// 2500, so the position moves only 0.5 this frame.
            /// </summary>
            private void FilterValue(ref float hValue, ref float vValue, float deltaTime)
            {
                var hDistance = hValue - this.prevValue.x;
                var vDistance = vValue - this.prevValue.y;
                var diff = (hDistance * hDistance + vDistance * vDistance) / (deltaTime * deltaTime);
                if (diff < 625/*25*25*/)
                {
                    this.prevValue = new Vector2(hValue, vValue);
                    return;
                }

                var delta = new Vector2(hDistance, vDistance);
                delta.Normalize();
                var filtered = delta * 25f * deltaTime;

                this.prevValue += filtered;
                hValue = this.prevValue.x;
                vValue = this.prevValue.y;
            }

            /// <summary>
            /// Reads the raw axes, filters them, and compares new and previous filtered values
            /// against threshold, sending a Down or Up event on the frame the stick crosses it and
            /// an Analog event with the filtered vector on every frame the stick is held.
            /// </summary>
            private void OnInputUpdate(float deltaTime)
            {
                // Outside a battle prevValue is not updated either, so filtering resumes from the
                // last position seen.
                var battle = Battle.current;
                if (battle == null || this.player == null)
                {
                    return;
                }

                var h = 0f;
                var v = 0f;

                // Captured before FilterValue changes prevValue, so these hold last frame's
                // position for edge detection.
                var pH = this.prevValue.x;
                var pV = this.prevValue.y;

                if (this.listenHorizontalAxis) h = this.player.GetAxis(this.horizontalAxisActionId);
                if (this.listenVerticalAxis) v = this.player.GetAxis(this.verticalAxisActionId);
                
                this.FilterValue(ref v, ref h, deltaTime);
                
                // Either axis alone is enough; a stick at (0.05, 0.2) counts as pressed with the
                // default 0.1 threshold.
                var isPressed = Mathf.Abs(h) >= this.threshold || Mathf.Abs(v) >= this.threshold;
                var wasPressed = Mathf.Abs(pH) >= this.threshold || Mathf.Abs(pV) >= this.threshold;
                if (isPressed != wasPressed)
                {
                    lastInputSource = InputSource.Joystick;

                    // GetJoystickEventData returns the module's single shared instance, so the
                    // root must read this event during the call, before the Analog request below
                    // overwrites it.
                    var joystickEventData =
                        this.module.GetJoystickEventData(this.action,
                            isPressed ? JoystickActionType.Down : JoystickActionType.Up);
                    joystickEventData.inputSource = InputSource.Joystick;
                    battle.GetRoot().OnJoystickKey(joystickEventData);
                }

                // After a release the Up event is the last thing sent; no Analog event follows
                // while the stick rests.
                if (!isPressed) return;


                lastInputSource = InputSource.Joystick;

                var joyStick = this.module.GetJoystickEventData(this.action, new Vector2(h, v));
                battle.GetRoot().OnJoystickKey(joyStick);
            }
        }

        /// <summary>
        /// Per-frame event carrying Time.deltaTime, raised only while the current battle has
        /// started.
        /// </summary>
        public class OnUpdate : SimpleEvent<float> {}

        /// <summary>
        /// Snapshot of one Rewired joystick's identity, with a description built once and returned
        /// by ToString.
        /// </summary>
        public class ControllerInfo
        {
            public readonly int id;
            public readonly string name;
            public readonly string hardwareName;
            public readonly string stringValue;
            /// <summary>
            /// Stored as given; when built by GetJoysticksInfo it is a deferred LINQ query, so
            /// player ids are worked out each time it is enumerated rather than when the info was
            /// created.
            /// </summary>
            public readonly IEnumerable<int> players;
            public readonly Guid guid;

            public ControllerInfo(Joystick joystick, IEnumerable<int> players)
            {
                this.id = joystick.id;
                this.name = joystick.name;
                this.hardwareName = joystick.hardwareName;
                this.players = players;
                this.guid = joystick.hardwareTypeGuid;
                this.stringValue = $"[Joystick] ID: {this.id}; Name: \"{this.name}\"; Hardware Name: \"{this.hardwareName}\"; GUID: {this.guid}";
            }

            public override string ToString()
            {
                return this.stringValue;
            }
        }

        /// <summary>
        /// Snapshot of one Rewired player, with its joystick ids copied into a set at construction.
        /// </summary>
        public class PlayerInfo
        {
            public readonly int id;
            public readonly string name;
            public readonly HashSet<int> joysticks;
            public readonly string stringValue;

            public PlayerInfo(Rewired.Player player, IEnumerable<int> joysticks)
            {
                this.id = player.id;
                this.name = player.name;
                this.joysticks = new HashSet<int>(joysticks);
                this.stringValue = $"[Player] ID: {this.id}; Name: {this.name}";
            }

            public override string ToString()
            {
                return this.stringValue;
            }
        }

        /// <summary>
        /// Values run 0 through 4 in declaration order, stored as a byte.
        /// </summary>
        public enum LayoutType : byte
        {
            Default = 0,
            UnitsMove,
            UpgradeMenu,
            SkillsMenu,
            SetSkill
        }

        public InputConfig inputConfig;

        /// <summary>
        /// AxisInputListener instances subscribe here in their constructor.
        /// </summary>
        public readonly OnUpdate onUpdate = new OnUpdate();

        private Rewired.Player rewiredPlayer;
        private InputHandler inputHandler;

        public JoystickInputModule() : base()
        {
        }

        /// <summary>
        /// Input arrives from Update and Rewired delegates instead; ProcessInput below is empty.
        /// </summary>
        public override bool IsModuleSupported()
        {
            return false;
        }

        /// <summary>
        /// Set in Awake; the static Initialize and the Mode setter reach the module through it.
        /// </summary>
        public static JoystickInputModule instance { get; private set; }

        public static ControllerStateChanged onJoystickConnected = new ControllerStateChanged();
        public static ControllerStateChanged onKeyboardConnected = new ControllerStateChanged();
        public static ControllerStateChanged onJoystickDisconnected = new ControllerStateChanged();
        public static ControllerStateChanged onKeyboardDisconnected = new ControllerStateChanged();

        public static CommonEvent onAnyKeyPressed = new CommonEvent();

        public static bool isJoystickConnected { get; private set; }

        public static bool isKeyboardConnected { get; private set; }

        /// <summary>
        /// Written from several places: axis listeners, controller connect and disconnect handling,
        /// and InitDefaultInputSource.
        /// </summary>
        public static InputSource lastInputSource { get; set; }

        public static void InitDefaultInputSource()
        {
            lastInputSource = GetDefaultPlatformSource();
        }

        /// <summary>
        /// Static, so a mode set before the module exists is still stored and broadcast; it reaches
        /// the InputHandler only when instance is set.
        /// </summary>
        private static BRINOLIO.Database.Input.Mode _mode = BRINOLIO.Database.Input.Mode.Default;

        public static BRINOLIO.Database.Input.Mode Mode
        {
            get
            {
                return _mode;
            }

            // The field is written first so CallModeChanged broadcasts the new value together with
            // the current lastInputSource.
            set
            {
                _mode = value;
                if (JoystickInputModule.instance != null)
                {
                    JoystickInputModule.instance.inputHandler.activationMode = value;
                }
                JoystickInputModule.CallModeChanged();
            }
        }

        public static void CallModeChanged()
        {
            Manager.onModeChanged.Invoke(Mode, lastInputSource);
        }

        /// <summary>
        /// Looks up the MouseInputModule on the same GameObject and restarts it.
        /// </summary>
        private void RestartInputMouseModule()
        {
            var mouseInput = this.gameObject.GetComponent<MouseInputModule>();
            mouseInput.Restart();
        }

        /// <summary>
        /// Publishes this component as the static instance and starts with the platform default
        /// source, Touch, before any controller is seen.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            JoystickInputModule.instance = this;
            
            InitDefaultInputSource();
        }

        /// <summary>
        /// Must run after Awake has set instance; it creates the InputHandler that Update and the
        /// Mode setter use.
        /// </summary>
        public static void Initialize()
        {
            JoystickInputModule.instance.Initialize_INTERNAL();
        }

        private void Initialize_INTERNAL()
        {
            // The handler is created and its Rewired setup done before the module's own
            // InitRewired.
            this.inputHandler = new InputHandler(this);
            this.inputHandler.InitRewired();

            this.InitRewired();
        }

        public override void ProcessInput()
        {
        }

        /// <summary>
        /// Skipped entirely unless a battle is current and its status is Started, so no axis or
        /// keyboard input is processed otherwise.
        /// </summary>
        void Update()
        {
            if (Battle.current == null || Battle.current.status != Battle.Status.Started)
            {
                return;
            }

            this.onUpdate.Invoke(Time.deltaTime);

            // Keyboard polling also needs ListenKeyboard to have been called with true, and
            // inputHandler stays null until Initialize.
            if (this.inputHandler != null && JoystickInputModule.isKeyboardListenning)
            {
                this.inputHandler.UpdateKeyboard();
            }
        }

        /// <summary>
        /// Returns the one lazily created instance owned by the module, reused for every event. Its
        /// base used state is reset and both use flags cleared, so the result carries no action or
        /// mode unless the caller assigns one again.
        /// </summary>
        public JoystickEventData GetJoystickEventData()
        {
            if (this.joystickEventData == null)
            {
                this.joystickEventData = new JoystickEventData(this.eventSystem);
            }

            ((PointerEventData)this.joystickEventData).Reset();

            this.joystickEventData.useAction = false;
            this.joystickEventData.useMode = false;

            return this.joystickEventData;
        }

        /// <summary>
        /// Prepares a Down or Up event; assigning action through the property sets useAction back
        /// to true.
        /// </summary>
        public JoystickEventData GetJoystickEventData(BRINOLIO.Database.Input.Action action, JoystickActionType actionType)
        {
            this.joystickEventData = this.GetJoystickEventData();
            this.joystickEventData.action = action;
            this.joystickEventData.actionType = actionType;

            return this.joystickEventData;
        }

        /// <summary>
        /// Prepares an Analog event whose pointer delta carries the stick vector.
        /// </summary>
        public JoystickEventData GetJoystickEventData(BRINOLIO.Database.Input.Action action, Vector2 delta)
        {
            this.joystickEventData = this.GetJoystickEventData();
            this.joystickEventData.action = action;
            this.joystickEventData.actionType = JoystickActionType.Analog;
            this.joystickEventData.delta = delta;

            return this.joystickEventData;
        }

        /// <summary>
        /// Every GetJoystickEventData call returns and mutates this same object.
        /// </summary>
        private JoystickEventData joystickEventData;

        /// <summary>
        /// Fallback platform when no recognised controller is found.
        /// </summary>
        public static Platform GetDefaultPlatformInput()
        {
            return Platform.None;
        }

        public static InputSource GetDefaultPlatformSource()
        {
            return InputSource.Touch;
        }

        /// <summary>
        /// Identifies the console family of the given player's first connected joystick. Returns
        /// Windows when Rewired has no player list yet, and None when the player is missing, has no
        /// joysticks, none is connected, or the name matches none of the four cases.
        /// </summary>
        public static Platform GetInputPlatform(int playerId = 0)
        {
            if (Rewired.ReInput.players == null)
            {
                return Platform.Windows;
            }

            var player = Rewired.ReInput.players.GetPlayer(playerId);
            if (player == null || player.controllers.joystickCount == 0)
            {
                return GetDefaultPlatformInput();
            }

            Rewired.Joystick joy = null;
            for (var i = 0; i < player.controllers.Joysticks.Count; ++i)
            {
                if (player.controllers.Joysticks[i].isConnected)
                {
                    joy = player.controllers.Joysticks[i];
                    break;
                }
            }

            if (joy == null)
            {
                return GetDefaultPlatformInput();
            }

            // Matching uses the lowercased name, so "Sony DualShock 4" maps to PS4.
            switch (joy.name.ToLower())
            {
                case "sony dualshock 3":
                    return Platform.PS3;

                case "sony dualshock 4":
                    return Platform.PS4;

                case "xbox 360 controller":
                    return Platform.Xbox360;

                case "xbox one controller":
                    return Platform.XboxOne;
            }

            return GetDefaultPlatformInput();
        }

        /// <summary>
        /// Builds one ControllerInfo per Rewired joystick, paired with the ids of players holding
        /// that joystick; returns an empty list if Rewired gives no controller list.
        /// </summary>
        public static IEnumerable<ControllerInfo> GetJoysticksInfo()
        {
            var res = new List<ControllerInfo>();
            // Keeps players owning at least one joystick; the query is deferred and runs again
            // whenever a joystick's player list is enumerated.
            var players = ReInput.players.AllPlayers.Where(x => x.controllers.Joysticks.Any(c => true));
            var joysticks = ReInput.controllers.GetControllers(ControllerType.Joystick);
            if (joysticks == null)
            {
                return res;
            }
            // Only entries that are Joystick instances pass.
            var joysticksFiltered = joysticks.OfType<Joystick>();
            foreach (var controller in joysticksFiltered)
            {
                var connectedPlayers = players.Where(x => x.controllers.Joysticks.Any(c => c.id == controller.id)).Select(x => x.id);
                var info = new ControllerInfo(controller, connectedPlayers);
                res.Add(info);
            }
            return res;
        }

        /// <summary>
        /// Deferred: each enumeration of the result creates new PlayerInfo objects from Rewired's
        /// current state.
        /// </summary>
        public static IEnumerable<PlayerInfo> GetPlayersInfo()
        {
            var rewiredPlayers = ReInput.players.AllPlayers;
            var players = rewiredPlayers.Select(x => new PlayerInfo(x, x.controllers.Joysticks.Select(c => c.id)));
            return players;
        }

        /// <summary>
        /// Returns false when Rewired has no player list yet, the player does not exist, or no
        /// joystick has that id; true means the joystick went to the player.
        /// </summary>
        public static bool AssignJoystickToPlayer(int joystickId, int playerId)
        {
            if (Rewired.ReInput.players == null)
            {
                return false;
            }
            var player = Rewired.ReInput.players.GetPlayer(playerId);
            if (player == null)
            {
                return false;
            }
            var joystick = ReInput.controllers.GetController(ControllerType.Joystick, joystickId);
            if (joystick == null)
            {
                return false;
            }
            // removeFromOtherPlayers leaves the joystick owned by this player alone.
            player.controllers.AddController(joystick, removeFromOtherPlayers: true);
            return true;
        }

        /// <summary>
        /// Returns true whenever the player exists, whether or not the joystick was assigned to it.
        /// </summary>
        public static bool DeassignJoystickFromPlayer(int joystickId, int playerId)
        {
            var player = Rewired.ReInput.players.GetPlayer(playerId);
            if (player == null)
            {
                return false;
            }
            player.controllers.RemoveController(ControllerType.Joystick, joystickId);
            return true;
        }

        /// <summary>
        /// Classifies an action event by the player's last active controller: joystick gives
        /// Joystick, mouse or keyboard gives KeyboardAndMouse, any other type gives None.
        /// </summary>
        public static InputSource ExtractControllerType(Rewired.InputActionEventData data)
        {
            var controller = data.player.controllers.GetLastActiveController();
            switch (controller.type)
            {
                case ControllerType.Joystick:
                    return InputSource.Joystick;
                case ControllerType.Mouse:
                case ControllerType.Keyboard:
                    return InputSource.KeyboardAndMouse;
            }

            return InputSource.None;
        }

        /// <summary>
        /// False until ListenKeyboard is called; Update polls the keyboard only while it is true.
        /// </summary>
        public static bool isKeyboardListenning { get; private set; }

        public static void ListenKeyboard(bool enabled = true)
        {
            isKeyboardListenning = enabled;
        }

        private void AssignTvOS()
        {
        }

        /// <summary>
        /// Exactly one device connected makes it the source; neither connected gives
        /// KeyboardAndMouse; both connected keeps the current source. For example keyboard true and
        /// joystick false gives KeyboardAndMouse, while both true leaves an earlier Joystick value
        /// in place.
        /// </summary>
        private void UpdateLastInputSource()
        {
            if (JoystickInputModule.isKeyboardConnected != JoystickInputModule.isJoystickConnected)
            {
                JoystickInputModule.lastInputSource = JoystickInputModule.isKeyboardConnected ? InputSource.KeyboardAndMouse : InputSource.Joystick;
            }
            else if (!JoystickInputModule.isJoystickConnected)
            {
                JoystickInputModule.lastInputSource = InputSource.KeyboardAndMouse;
            }
        }

        /// <summary>
        /// CheckConnectedDevices runs before the connection flags are read below. Then: the typed
        /// static event, handing the controller id to player 0, re-initialising player input with
        /// the flags, choosing lastInputSource, and finally resetting Mode so onModeChanged
        /// broadcasts the updated source.
        /// </summary>
        private void OnControllerConnected(ControllerStatusChangedEventArgs obj)
        {
            this.CheckConnectedDevices();

            switch (obj.controllerType)
            {
                case ControllerType.Joystick:
                    onJoystickConnected.Invoke(obj);
                    break;

                case ControllerType.Keyboard:
                    onKeyboardConnected.Invoke(obj);
                    break;
            }

            // Player 0 receives the newly connected joystick, which is removed from any other
            // player.
            JoystickInputModule.AssignJoystickToPlayer(obj.controllerId, 0);

            Manager.instance.ReinitPlayerInput(InputPlayerIndex.None, JoystickInputModule.isKeyboardConnected, JoystickInputModule.isJoystickConnected);

            this.UpdateLastInputSource();

            JoystickInputModule.Mode = BRINOLIO.Database.Input.Mode.Default;
        }

        /// <summary>
        /// Same steps as OnControllerConnected without any reassignment; the remaining devices'
        /// flags drive ReinitPlayerInput and the source choice.
        /// </summary>
        private void OnControllerDisconnected(ControllerStatusChangedEventArgs obj)
        {
            this.CheckConnectedDevices();

            switch (obj.controllerType)
            {
                case ControllerType.Joystick:
                    onJoystickDisconnected.Invoke(obj);
                    break;

                case ControllerType.Keyboard:
                    onKeyboardDisconnected.Invoke(obj);
                    break;
            }

            Manager.instance.ReinitPlayerInput(InputPlayerIndex.None, JoystickInputModule.isKeyboardConnected, JoystickInputModule.isJoystickConnected);

            this.UpdateLastInputSource();

            JoystickInputModule.Mode = BRINOLIO.Database.Input.Mode.Default;
        }

        /// <summary>
        /// Combined delegate of every handler added through AddInputEventDelegate; each is also
        /// registered on player 0 individually.
        /// </summary>
        private static Action<Rewired.InputActionEventData> evenDelegateList = null;

        /// <summary>
        /// Registers the combined delegate on player 0 for ButtonJustPressed as one handler; does
        /// nothing if no handler was added or player 0 is missing.
        /// </summary>
        private static void RefreshEventRegistration()
        {
            if (JoystickInputModule.evenDelegateList == null) return;

            var rPlayer = Rewired.ReInput.players.GetPlayer(0);
            if (rPlayer == null) return;
            rPlayer.AddInputEventDelegate(JoystickInputModule.evenDelegateList, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed);
        }

        /// <summary>
        /// Registers a ButtonJustPressed handler on player 0 and records it in the combined list;
        /// if player 0 does not exist it is neither registered nor recorded.
        /// </summary>
        public static void AddInputEventDelegate(Action<Rewired.InputActionEventData> eventDelegate)
        {
            var rPlayer = Rewired.ReInput.players.GetPlayer(0);
            if (rPlayer == null) return;
            JoystickInputModule.evenDelegateList += eventDelegate;
            rPlayer.AddInputEventDelegate(eventDelegate, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed);
        }

        /// <summary>
        /// Removes the handler from the combined list and from player 0; when player 0 is missing
        /// nothing changes.
        /// </summary>
        public static void RemoveInputEventDelegate(Action<Rewired.InputActionEventData> eventDelegate)
        {
            var rPlayer = Rewired.ReInput.players.GetPlayer(0);
            if (rPlayer == null) return;
            if (JoystickInputModule.evenDelegateList != null) JoystickInputModule.evenDelegateList -= eventDelegate;
            rPlayer.RemoveInputEventDelegate(eventDelegate);
        }

        /// <summary>
        /// Subscribes one closure to the four button edge events of the Rewired player at the
        /// PlayerInput's index, forwarding each as an InputKey to that PlayerInput. Each call adds
        /// a new closure, so repeated calls for one player deliver every event once per call.
        /// </summary>
        public void InitInputForPlayer(PlayerInput playerInput)
        {
            var player = ReInput.players.GetPlayer(playerInput.playerIndex);
            if (player == null)
            {
                return;
            }

            Action<Rewired.InputActionEventData> eventDelegate = (Rewired.InputActionEventData data) =>
            {
                // Raised for every event, before the action name is checked.
                JoystickInputModule.onAnyKeyPressed.Invoke();

                // pressUp marks the negative side of an axis-backed button, pressed or released;
                // pressDown is true only for the two JustPressed types, so releases arrive with
                // false.
                var pressUp = data.eventType == Rewired.InputActionEventType.NegativeButtonJustPressed ||
                         data.eventType == Rewired.InputActionEventType.NegativeButtonJustReleased;
                var pressDown = data.eventType == Rewired.InputActionEventType.ButtonJustPressed ||
                              data.eventType == Rewired.InputActionEventType.NegativeButtonJustPressed;

                JoystickButton joyButton;
                try
                {
                    // Action names match JoystickButton case-insensitively; a name not in the enum
                    // throws ArgumentException and the event is dropped, after onAnyKeyPressed has
                    // already fired.
                    joyButton = (JoystickButton) Enum.Parse(typeof(JoystickButton), data.actionName, true);
                }
                catch (ArgumentException)
                {
                    return;
                }

                Vector2 newDir;
                var key = Manager.ConvertJoystickInputToInputKey(joyButton, out newDir);
                // Axis keys are split by side: negative gives Left or Down, positive gives Right
                // or Up, each with its unit vector. For example NegativeButtonJustReleased on a
                // MoveHorizontal action becomes Left with pressDown false and Vector2.left.
                if (key == Manager.InputKey.MoveHorizontal)
                {
                    if (pressUp)
                    {
                        key = Manager.InputKey.Left;
                        newDir = Vector2.left;
                    }
                    else
                    {
                        key = Manager.InputKey.Right;
                        newDir = Vector2.right;
                    }
                } else if (key == Manager.InputKey.MoveVertical)
                {
                    if (pressUp)
                    {
                        key = Manager.InputKey.Down;
                        newDir = Vector2.down;
                    }
                    else
                    {
                        key = Manager.InputKey.Up;
                        newDir = Vector2.up;
                    }
                }

                playerInput.OnJoystickInput(key, pressDown, newDir);
            };

            // One closure serves all four event types, which is why it reads eventType to work out
            // side and press state.
            player.AddInputEventDelegate(eventDelegate, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed);
            player.AddInputEventDelegate(eventDelegate, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustReleased);
            player.AddInputEventDelegate(eventDelegate, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.NegativeButtonJustPressed);
            player.AddInputEventDelegate(eventDelegate, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.NegativeButtonJustReleased);
        }
    }
}
