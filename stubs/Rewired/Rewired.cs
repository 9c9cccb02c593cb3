// Stand-in for Rewired (input manager: players, controllers, actions and action events): written from the game's calls; not the library's code.
// A keyboard and a mouse exist, and a TV remote (a joystick, see Remote below) once the player connects it. Player 0
// owns them. The actions are the mouse's: "LeftClick" (left button), "RightClick" (right button) and "MouseWheel"
// (scroll axis), the remote's, named as the game's JoystickButton names them: "Up", "Right", "Down", "Left" (its
// directions), "A" (select) and "B" (back), and those of the keyboard map (MappingHelper.keyboardMap: the pad's action
// names the game reads, each with its keys); any other action name has no binding and never fires.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired {

    public enum ControllerType {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2,
        Custom = 20,
    }

    public enum UpdateLoopType {
        Update = 0,
        FixedUpdate = 1,
        OnGUI = 2,
    }

    public enum InputActionEventType {
        Update = 0,
        ButtonPressed = 1,
        ButtonSinglePressed = 2,
        ButtonJustPressed = 3,
        ButtonJustReleased = 4,
        ButtonJustSinglePressed = 5,
        ButtonDoublePressStarted = 6,
        ButtonDoublePressed = 7,
        ButtonJustDoublePressed = 8,
        NegativeButtonPressed = 17,
        NegativeButtonJustPressed = 19,
        NegativeButtonJustReleased = 20,
        AxisActive = 33,
        AxisInactive = 34,
        AxisActiveOrJustInactive = 35,
    }

    public enum InputActionType {
        Axis = 0,
        Button = 1,
    }

    public class InputAction {
        public int id { get; internal set; }
        public string name { get; internal set; }
        public InputActionType type { get; internal set; }
    }

    public class ControllerStatusChangedEventArgs : EventArgs {
        public string name { get; private set; }
        public int controllerId { get; private set; }
        public ControllerType controllerType { get; private set; }

        public ControllerStatusChangedEventArgs(string name, int controllerId, ControllerType controllerType) {
            this.name = name;
            this.controllerId = controllerId;
            this.controllerType = controllerType;
        }
    }

    public abstract class Controller {
        public int id { get; internal set; }
        public string name { get; internal set; }
        public string hardwareName { get; internal set; }
        public Guid hardwareTypeGuid { get; internal set; }
        public ControllerType type { get; internal set; }
        public bool isConnected { get; internal set; } = true;

        public abstract bool GetButton(int index);
        public virtual bool GetAnyButton() { return false; }
    }

    public sealed class Keyboard : Controller {
        public override bool GetButton(int index) { return UnityEngine.Input.GetKey((KeyCode)index); }
        public override bool GetAnyButton() { return UnityEngine.Input.anyKey; }
        public bool GetKey(KeyCode key) { return UnityEngine.Input.GetKey(key); }
    }

    public sealed class Mouse : Controller {
        public Vector2 screenPosition { get { var p = UnityEngine.Input.mousePosition; return new Vector2(p.x, p.y); } }
        public override bool GetButton(int index) { return UnityEngine.Input.GetMouseButton(index); }
        public override bool GetAnyButton() { return this.GetButton(0) || this.GetButton(1) || this.GetButton(2); }
    }

    /// <summary>A game pad: here only the TV remote, whose buttons are keyboard keys (see Remote).</summary>
    public sealed class Joystick : Controller {
        public override bool GetButton(int index) { return this.isConnected && index >= 0 && index < Remote.keys.Length && UnityEngine.Input.GetKey(Remote.keys[index]); }
        public override bool GetAnyButton() { return this.isConnected && Remote.keys.Any(UnityEngine.Input.GetKey); }
    }

    /// <summary>
    /// The TV remote (Android TV, tvOS): a joystick of player 0 whose directions, select and back are the keyboard's
    /// arrows, Return and Escape, each the button of the action of the same index in Remote.actions. It is connected by
    /// the player program (Connect), as the system connects a paired remote; until then there is no joystick.
    /// </summary>
    public static class Remote {
        public static readonly string[] actions = { "Up", "Right", "Down", "Left", "A", "B" };
        internal static readonly KeyCode[] keys = { KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.Return, KeyCode.Escape };

        /// <summary>Connects the remote: player 0 gets it and ControllerConnectedEvent is raised.</summary>
        public static void Connect() {
            var remote = ReInput.controllers.remote;
            if (remote.isConnected) return;
            remote.isConnected = true;
            ReInput.players.GetPlayer(0).controllers.AddController(remote, true);
            ReInput.RaiseConnected(new ControllerStatusChangedEventArgs(remote.name, remote.id, ControllerType.Joystick));
        }

        internal static float Read(Player player, string action) {
            var index = Array.IndexOf(actions, action);
            if (index < 0) return 0f;
            var remote = player.controllers.Joysticks.FirstOrDefault(j => j.isConnected);
            return remote != null && remote.GetButton(index) ? 1f : 0f;
        }
    }

    public struct InputActionEventData {
        private readonly int actionIdValue;
        public Player player { get; private set; }
        public string actionName { get { return ReInput.mapping.GetActionName(this.actionIdValue); } }
        public InputActionEventType eventType { get; private set; }

        internal InputActionEventData(Player player, int actionId, InputActionEventType eventType) {
            this.player = player;
            this.actionIdValue = actionId;
            this.eventType = eventType;
        }

        public float GetAxis() { return this.player.GetAxis(this.actionIdValue); }
    }

    public class Player {

        private class Registration {
            public Action<InputActionEventData> callback;
            public UpdateLoopType updateLoop;
            public InputActionEventType eventType;
            public int actionId;
        }

        private readonly List<Registration> registrations = new List<Registration>();

        public int id { get; private set; }
        public string name { get; private set; }
        public ControllerHelper controllers { get; private set; }

        internal Player(int id, string name) {
            this.id = id;
            this.name = name;
            this.controllers = new ControllerHelper(this);
        }

        /// <summary>The controllers a player owns.</summary>
        public sealed class ControllerHelper {

            private readonly Player player;
            private readonly List<Controller> owned = new List<Controller>();
            internal Controller lastActive;

            internal ControllerHelper(Player player) {
                this.player = player;
            }

            public bool hasKeyboard { get { return this.owned.Contains(ReInput.controllers.Keyboard); } }
            public bool hasMouse { get { return this.owned.Contains(ReInput.controllers.Mouse); } }
            public Keyboard Keyboard { get { return this.hasKeyboard ? ReInput.controllers.Keyboard : null; } }
            public Mouse Mouse { get { return this.hasMouse ? ReInput.controllers.Mouse : null; } }
            public IList<Joystick> Joysticks { get { return this.owned.OfType<Joystick>().ToList(); } }
            public int joystickCount { get { return this.owned.OfType<Joystick>().Count(); } }

            public void AddController(Controller controller, bool removeFromOtherPlayers) {
                if (controller == null) return;
                if (removeFromOtherPlayers == true) {
                    foreach (var p in ReInput.players.AllPlayers) {
                        if (p != this.player) p.controllers.owned.Remove(controller);
                    }
                }
                if (this.owned.Contains(controller) == false) this.owned.Add(controller);
            }

            public void RemoveController(ControllerType controllerType, int controllerId) {
                this.owned.RemoveAll(c => c.type == controllerType && c.id == controllerId);
            }

            public Controller GetLastActiveController() {
                return this.lastActive ?? this.Keyboard ?? (Controller)this.Mouse;
            }

        }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop) {
            this.AddInputEventDelegate(callback, updateLoop, InputActionEventType.Update, -1);
        }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType) {
            this.AddInputEventDelegate(callback, updateLoop, eventType, -1);
        }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, string actionName) {
            this.AddInputEventDelegate(callback, updateLoop, eventType, ReInput.mapping.GetActionId(actionName));
        }

        /// <summary>Calls back on the given event of the action (actionId -1: of every action).</summary>
        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId) {
            if (callback == null) return;
            this.registrations.Add(new Registration { callback = callback, updateLoop = updateLoop, eventType = eventType, actionId = actionId });
        }

        public void RemoveInputEventDelegate(Action<InputActionEventData> callback) {
            this.registrations.RemoveAll(r => r.callback == callback);
        }

        public void RemoveInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType) {
            this.registrations.RemoveAll(r => r.callback == callback && r.updateLoop == updateLoop && r.eventType == eventType);
        }

        public void RemoveInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId) {
            this.registrations.RemoveAll(r => r.callback == callback && r.updateLoop == updateLoop && r.eventType == eventType && r.actionId == actionId);
        }

        private ReInput.ActionState State(int actionId) {
            return ReInput.GetActionState(this, actionId);
        }

        public float GetAxis(int actionId) { var s = this.State(actionId); return s != null ? s.value : 0f; }

        /// <summary>Raises the events of one action for this frame to the delegates registered for them.</summary>
        internal void Dispatch(UpdateLoopType updateLoop, ReInput.ActionState state) {
            if (this.registrations.Count == 0) return;
            var events = new List<InputActionEventType> { InputActionEventType.Update };
            var on = state.value != 0f;
            var wasOn = state.prevValue != 0f;
            if (state.action.type == InputActionType.Button) {
                if (on) events.Add(InputActionEventType.ButtonPressed);
                if (on && !wasOn) events.Add(InputActionEventType.ButtonJustPressed);
                if (!on && wasOn) events.Add(InputActionEventType.ButtonJustReleased);
                // ButtonSinglePressed, ButtonJustSinglePressed and ButtonDoublePressed are never
                // raised in this stub, unlike in Rewired. Both double-press events come together,
                // on the second press within DoublePressTime.
                if (state.doublePressed) {
                    events.Add(InputActionEventType.ButtonDoublePressStarted);
                    events.Add(InputActionEventType.ButtonJustDoublePressed);
                }
            } else {
                if (state.value > 0f && state.prevValue <= 0f) events.Add(InputActionEventType.ButtonJustPressed);
                if (state.value <= 0f && state.prevValue > 0f) events.Add(InputActionEventType.ButtonJustReleased);
                if (state.value < 0f && state.prevValue >= 0f) events.Add(InputActionEventType.NegativeButtonJustPressed);
                if (state.value >= 0f && state.prevValue < 0f) events.Add(InputActionEventType.NegativeButtonJustReleased);
                if (state.value < 0f) events.Add(InputActionEventType.NegativeButtonPressed);
                if (on) events.Add(InputActionEventType.AxisActive);
                if (!on) events.Add(InputActionEventType.AxisInactive);
                if (on || wasOn) events.Add(InputActionEventType.AxisActiveOrJustInactive);
            }
            foreach (var r in this.registrations.ToArray()) {
                if (r.updateLoop != updateLoop || (r.actionId >= 0 && r.actionId != state.action.id)) continue;
                if (events.Contains(r.eventType) == false) continue;
                r.callback(new InputActionEventData(this, state.action.id, r.eventType));
            }
        }

    }

    /// <summary>The input manager: its players, controllers and action mapping, updated every frame.</summary>
    public static class ReInput {

        public static PlayerHelper players { get { Ensure(); return playerHelper; } }
        public static ControllerHelper controllers { get { Ensure(); return controllerHelper; } }
        public static MappingHelper mapping { get { Ensure(); return mappingHelper; } }

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        /// <summary>
        /// Never raised in this stub, since the remote stays connected once connected. Rewired
        /// raises it when a joystick is disconnected.
        /// </summary>
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        internal static void RaiseConnected(ControllerStatusChangedEventArgs args) { ControllerConnectedEvent?.Invoke(args); }

        private static PlayerHelper playerHelper;
        private static ControllerHelper controllerHelper;
        private static MappingHelper mappingHelper;
        private static InputManagerBehaviour behaviour;
        private static readonly Dictionary<Player, ActionState[]> states = new Dictionary<Player, ActionState[]>();

        private const float DoublePressTime = 0.3f;

        private static void Ensure() {
            if (ReferenceEquals(behaviour, null) == false && behaviour == null) {
                // The scene was dropped with everything in it (EngineLoop.Reset): start over.
                behaviour = null;
                playerHelper = null;
                states.Clear();
            }
            if (playerHelper == null) {
                controllerHelper = new ControllerHelper();
                mappingHelper = new MappingHelper();
                playerHelper = new PlayerHelper();
                var first = playerHelper.GetPlayer(0);
                first.controllers.AddController(controllerHelper.Keyboard, true);
                first.controllers.AddController(controllerHelper.Mouse, true);
            }
            // Rewired needs a Rewired Input Manager placed in the scene and is not ready without
            // one. This stub builds one on the first access to ReInput and keeps it across scene
            // loads.
            if (behaviour == null) {
                var go = new GameObject("[Rewired Input Manager]");
                GameObject.DontDestroyOnLoad(go);
                behaviour = go.AddComponent<InputManagerBehaviour>();
            }
        }

        /// <summary>State of one action of one player in the current frame.</summary>
        public sealed class ActionState {
            public InputAction action;
            public float value;
            public float prevValue;
            public bool doublePressed;
            public float lastPressTime = -10f;
        }

        internal static ActionState GetActionState(Player player, int actionId) {
            Ensure();
            ActionState[] list;
            if (actionId < 0 || states.TryGetValue(player, out list) == false || actionId >= list.Length) return null;
            return list[actionId];
        }

        private static float ReadAction(Player player, InputAction action) {
            var keyboard = player.controllers.Keyboard;
            KeyCode[] keys;
            if (keyboard != null && mappingHelper.keyboardMap.TryGetValue(action.name, out keys)) return keys.Any(keyboard.GetKey) ? 1f : 0f;
            var mouse = player.controllers.Mouse;
            if (mouse == null) return Remote.Read(player, action.name);
            switch (action.name) {
                case "LeftClick": return mouse.GetButton(0) ? 1f : 0f;
                case "RightClick": return mouse.GetButton(1) ? 1f : 0f;
                case "MouseWheel": return UnityEngine.Input.mouseScrollDelta.y;
            }
            return Remote.Read(player, action.name);
        }

        private static void UpdateInput(UpdateLoopType updateLoop) {
            var time = Time.realtimeSinceStartup;
            foreach (var player in playerHelper.AllPlayers) {
                ActionState[] list;
                if (states.TryGetValue(player, out list) == false) {
                    list = mappingHelper.Actions.Select(a => new ActionState { action = a }).ToArray();
                    states.Add(player, list);
                }
                foreach (var s in list) {
                    s.prevValue = s.value;
                    s.value = ReadAction(player, s.action);
                    s.doublePressed = false;
                    if (s.action.type == InputActionType.Button && s.value != 0f && s.prevValue == 0f) {
                        if (time - s.lastPressTime <= DoublePressTime) {
                            s.doublePressed = true;
                            s.lastPressTime = -10f;
                        } else {
                            s.lastPressTime = time;
                        }
                    }
                }
                var joystick = player.controllers.Joysticks.FirstOrDefault(j => j.GetAnyButton());
                if (joystick != null) player.controllers.lastActive = joystick;
                else if (player.controllers.hasMouse && player.controllers.Mouse.GetAnyButton()) player.controllers.lastActive = player.controllers.Mouse;
                else if (player.controllers.hasKeyboard && UnityEngine.Input.anyKeyDown) player.controllers.lastActive = player.controllers.Keyboard;
                foreach (var s in list) player.Dispatch(updateLoop, s);
            }
        }

        /// <summary>The object of the scene that updates the input every frame.</summary>
        public sealed class InputManagerBehaviour : MonoBehaviour {
            /// <summary>
            /// Only the Update loop runs here, so delegates added for FixedUpdate or OnGUI never
            /// fire. Rewired also calls them in those loops when the loops are enabled in its
            /// settings.
            /// </summary>
            public void Update() {
                UpdateInput(UpdateLoopType.Update);
            }
        }

        public sealed class PlayerHelper {

            private readonly List<Player> all = new List<Player>();

            internal PlayerHelper() {
                for (int i = 0; i < 4; ++i) this.all.Add(new Player(i, "Player" + i));
                this.all.Add(new Player(9999999, "System"));
            }

            public IList<Player> AllPlayers { get { return this.all; } }
            public Player GetPlayer(int playerId) { return this.all.FirstOrDefault(p => p.id == playerId); }

        }

        public sealed class ControllerHelper {

            public Keyboard Keyboard { get; private set; }
            public Mouse Mouse { get; private set; }
            internal readonly Joystick remote = new Joystick { id = 0, name = "Remote", hardwareName = "Remote", type = ControllerType.Joystick, isConnected = false };
            public IList<Joystick> Joysticks { get { return this.remote.isConnected ? new List<Joystick> { this.remote } : new List<Joystick>(); } }
            public int joystickCount { get { return this.Joysticks.Count; } }

            internal ControllerHelper() {
                this.Keyboard = new Keyboard { id = 0, name = "Keyboard", hardwareName = "Keyboard", type = ControllerType.Keyboard };
                this.Mouse = new Mouse { id = 0, name = "Mouse", hardwareName = "Mouse", type = ControllerType.Mouse };
            }

            public Controller[] GetControllers(ControllerType controllerType) {
                switch (controllerType) {
                    case ControllerType.Keyboard: return new Controller[] { this.Keyboard };
                    case ControllerType.Mouse: return new Controller[] { this.Mouse };
                    case ControllerType.Joystick: return this.Joysticks.ToArray<Controller>();
                }
                return new Controller[0];
            }

            public Controller GetController(ControllerType controllerType, int controllerId) {
                return this.GetControllers(controllerType).FirstOrDefault(c => c.id == controllerId);
            }

        }

        public sealed class MappingHelper {

            private readonly List<InputAction> actions = new List<InputAction> {
                new InputAction { id = 0, name = "LeftClick", type = InputActionType.Button },
                new InputAction { id = 1, name = "RightClick", type = InputActionType.Button },
                new InputAction { id = 2, name = "MouseWheel", type = InputActionType.Axis },
            }.Concat(Remote.actions.Select((name, i) => new InputAction { id = 3 + i, name = name, type = InputActionType.Button })).ToList();

            /// <summary>
            /// The keyboard map: a pad action's name (the game's JoystickButton names) and the keys that
            /// press it. Escape is the pad's Start, the menu key (HUDScreen opens its menu on it).
            /// </summary>
            internal readonly Dictionary<string, KeyCode[]> keyboardMap = new Dictionary<string, KeyCode[]> {
                { "Start", new[] { KeyCode.Escape } },
            };

            internal MappingHelper() {
                foreach (var name in this.keyboardMap.Keys) this.actions.Add(new InputAction { id = this.actions.Count, name = name, type = InputActionType.Button });
            }

            public IList<InputAction> Actions { get { return this.actions; } }

            /// <summary>The id of a mapped action; -1 for an unknown name.</summary>
            public int GetActionId(string actionName) {
                var a = this.actions.FirstOrDefault(x => x.name == actionName);
                return a != null ? a.id : -1;
            }

            public InputAction GetAction(int actionId) { return this.actions.FirstOrDefault(x => x.id == actionId); }

            public string GetActionName(int actionId) {
                var a = this.GetAction(actionId);
                return a != null ? a.name : string.Empty;
            }

        }

    }

}
