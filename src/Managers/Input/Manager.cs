/*
 * Routes controller input for up to four players. It builds a PlayerInput for each of joystick
 * slots 0 to 3. It turns Rewired action events into JoystickButton values, which it rebroadcasts
 * through onJoystickInput. It also keeps a list of per-key callbacks that players fire through
 * RaiseCallback. Callers share the static events and the callback list through Manager.instance,
 * so InitializeLate must run before any static helper that reads players or callbackItems. Other
 * helpers map JoystickButton values to InputKey and direction vectors, pick icons for a player and
 * platform, and report what the pointer is over.
 */
using ME;
using Rewired;
using BRINOLIO.Database.Input;
using BRINOLIO.Gameplay.Modules.Input;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Platform = BRINOLIO.Database.Input.Platform;

namespace BRINOLIO.Managers.Input {
    public class Manager : BaseManager<Manager> {

        /// <summary>
        /// Stored as a byte. Move, MoveHorizontal and MoveVertical are not read from hardware;
        /// PlayerInput.OnJoystickInput raises them alongside the four direction keys.
        /// </summary>
        public enum InputKey : byte {

            None,

            LT,
            RT,
            LB,
            RB,

            X,
            Y,
            A,
            B,
            
            Start,
            Back,
            
            Left,
            Right,
            Up,
            Down,

            Stick,

            Move,
            MoveHorizontal,
            MoveVertical,

        }

        public class OnModeChangedEvent : ME.Events.SimpleEvent<Mode, InputSource> { }
        public class OnActionFiredEvent : ME.Events.SimpleEvent<Action, InputSource> { }
        public class OnJoystickInputEvent : ME.Events.SimpleEvent<Rewired.InputActionEventType, JoystickButton> { }

        /// <summary>
        /// These are static and shared by every listener. ClearInputCallbacks swaps each one for a
        /// fresh instance, which drops every listener added before.
        /// </summary>
        public static OnModeChangedEvent onModeChanged = new OnModeChangedEvent();
        public static OnActionFiredEvent onActionFired = new OnActionFiredEvent();
        public static OnJoystickInputEvent onJoystickInput = new OnJoystickInputEvent();

        /// <summary>
        /// Built once and cached, so every InitializeLate call hands JoystickInputModule the same
        /// delegate reference.
        /// </summary>
        private static System.Action<Rewired.InputActionEventData> onFireJoystickInputAction;

        /// <summary>
        /// One registration made by AddCallback: a player bit mask and the handler that receives
        /// the direction vector.
        /// </summary>
        public class CallbackItemBase {

            public InputPlayerIndex playerMask;
            public System.Action<UnityEngine.Vector2> callback;

            /// <summary>
            /// A match needs only one shared bit, so an item registered for Player1 | AnyPlayer
            /// accepts a raise made with AnyPlayer alone.
            /// </summary>
            public virtual bool IsValid(InputPlayerIndex playerIndex) => (this.playerMask & playerIndex) != 0;
            /// <summary>
            /// Delegate equality here is what lets RemoveCallback find the exact handler that was
            /// added.
            /// </summary>
            public virtual bool IsValid(InputPlayerIndex playerIndex, System.Action<UnityEngine.Vector2> callback) => this.IsValid(playerIndex) && this.callback == callback;
            public virtual void Raise(InputPlayerIndex playerIndex, UnityEngine.Vector2 delta) {

                if (this.IsValid(playerIndex) == true && this.callback != null) this.callback.Invoke(delta);

            }

        }

        /// <summary>
        /// Adds the key so one list can hold callbacks for every InputKey; Raise forwards only when
        /// both the mask and the key match.
        /// </summary>
        public class CallbackItem : CallbackItemBase {

            public InputKey inputKey;

            public virtual bool IsValid(InputPlayerIndex playerIndex, InputKey inputKey) => this.IsValid(playerIndex) && this.inputKey == inputKey;
            public virtual bool IsValid(InputPlayerIndex playerIndex, InputKey inputKey, System.Action<UnityEngine.Vector2> callback) => this.IsValid(playerIndex, callback) && this.inputKey == inputKey;
            public virtual void Raise(InputPlayerIndex playerIndex, InputKey inputKey, UnityEngine.Vector2 delta) {

                if (this.IsValid(playerIndex, inputKey) == true) this.Raise(playerIndex, delta);

            }

        }

        /// <summary>
        /// Unit vectors for the four direction keys only. For any other key
        /// ConvertJoystickInputToInputKey ends with a zero direction, because a failed TryGetValue
        /// writes the default vector.
        /// </summary>
        public static Dictionary<InputKey, UnityEngine.Vector2> inputKeyVectors = new Dictionary<InputKey, UnityEngine.Vector2>() {
            { InputKey.Up, UnityEngine.Vector2.up },
            { InputKey.Down, UnityEngine.Vector2.down },
            { InputKey.Right, UnityEngine.Vector2.right },
            { InputKey.Left, UnityEngine.Vector2.left },
        };

        /// <summary>
        /// Indexed by the integer value of a JoystickButton, so entry order must follow that enum.
        /// For example, value 0 yields Up and, through inputKeyVectors, the direction (0, 1); the
        /// two None entries yield None.
        /// </summary>
        public static InputKey[] inputKeyDictionary = new InputKey[] {
            InputKey.Up,
            InputKey.Right,
            InputKey.Down,
            InputKey.Left,
            InputKey.A,
            InputKey.B,
            InputKey.X,
            InputKey.Y,
            InputKey.RB,
            InputKey.RT,
            InputKey.LB,
            InputKey.LT,
            InputKey.Back,
            InputKey.Start,
            InputKey.None,
            InputKey.None,
            InputKey.MoveHorizontal,
            InputKey.MoveVertical,
        };

        // per player
        public PlayerInput player1;
        public PlayerInput player2;
        public PlayerInput player3;
        public PlayerInput player4;

        /// <summary>
        /// Keyed by player flag. RandomPlayer and AnyPlayer are extra keys that both point at
        /// player1.
        /// </summary>
        public Dictionary<InputPlayerIndex, PlayerInput> players = new Dictionary<InputPlayerIndex, PlayerInput>();
        /// <summary>
        /// Holds the four players in slot order 0 to 3, which is the order GetFirstPlayer searches.
        /// </summary>
        public List<PlayerInput> playersList = new List<PlayerInput>();

        private readonly List<CallbackItem> callbackItems = new List<CallbackItem>();

        /// <summary>
        /// Rebuilds all four players from scratch. The clears come first because Dictionary.Add
        /// throws on a key already present; clearing callbackItems also drops every registered key
        /// callback. player1 carries the AnyPlayer bit as well, so callbacks registered for
        /// AnyPlayer fire from player1's input.
        /// </summary>
        private void InitPlayer() {

            this.players.Clear();
            this.playersList.Clear();

            this.callbackItems.Clear();
            
            this.player1 = new PlayerInput(0);
            this.player1.Init(InputPlayerIndex.Player1 | InputPlayerIndex.AnyPlayer, JoystickInputModule.GetInputPlatform(0));
            this.players.Add(InputPlayerIndex.Player1, this.player1);
            this.playersList.Add(this.player1);

            this.player2 = new PlayerInput(1);
            this.player2.Init(InputPlayerIndex.Player2, JoystickInputModule.GetInputPlatform(1));
            this.players.Add(InputPlayerIndex.Player2, this.player2);
            this.playersList.Add(this.player2);

            this.player3 = new PlayerInput(2);
            this.player3.Init(InputPlayerIndex.Player3, JoystickInputModule.GetInputPlatform(2));
            this.players.Add(InputPlayerIndex.Player3, this.player3);
            this.playersList.Add(this.player3);

            this.player4 = new PlayerInput(3);
            this.player4.Init(InputPlayerIndex.Player4, JoystickInputModule.GetInputPlatform(3));
            this.players.Add(InputPlayerIndex.Player4, this.player4);
            this.playersList.Add(this.player4);

            this.players.Add(InputPlayerIndex.RandomPlayer, this.player1);
            this.players.Add(InputPlayerIndex.AnyPlayer, this.player1);
            
        }

        /// <summary>
        /// Replaces the three static events and rebuilds the players, which also empties the
        /// callback list. Needs Manager.instance to exist.
        /// </summary>
        public static void ClearInputCallbacks() {
            
            Manager.onModeChanged = new OnModeChangedEvent();
            Manager.onActionFired = new OnActionFiredEvent();
            Manager.onJoystickInput = new OnJoystickInputEvent();
            Manager.instance.InitPlayer();

        }

        /// <summary>
        /// Starts the joystick and mouse modules before the base step, since PlayerInput.Init later
        /// reads JoystickInputModule.instance.
        /// </summary>
        public override IEnumerator Initialize(System.Action callback) {
            
            JoystickInputModule.Initialize();
            MouseInputModule.Initialize();

            return base.Initialize(callback);
            
        }

        public override IEnumerator InitializeLate(System.Action callback) {
            
            // Players are created here, after the input modules were set up in Initialize.
            this.InitPlayer();
            
            if (Manager.onFireJoystickInputAction == null) {
                // Maps a Rewired action to a JoystickButton by matching the action name against
                // the enum's names; the matching name's position in that array is cast to the enum
                // value. Actions with no matching name are ignored.
                Manager.onFireJoystickInputAction = (data) => {
                    var names = System.Enum.GetNames(typeof(JoystickButton));
                    for (int i = 0; i < names.Length; ++i) {
                        if (names[i] == data.actionName) {
                            var joystickButton = (JoystickButton)i;
                            onJoystickInput.Invoke(data.eventType, joystickButton);
                            break;
                        }
                    }
                };
            }
            JoystickInputModule.AddInputEventDelegate(Manager.onFireJoystickInputAction);

            return base.InitializeLate(callback);
            
        }

        /// <summary>
        /// Returns the first player in slot order whose mask shares any bit with playerMask, or
        /// null when none does.
        /// </summary>
        public static PlayerInput GetFirstPlayer(InputPlayerIndex playerMask) {
            
            foreach (var playerInput in Manager.instance.playersList) {
                if ((playerInput.playerMask & playerMask) != 0) return playerInput;
            }

            return null;

        }

        public static bool IsHovered() => EventSystem.current.IsPointerOverGameObject();

        /// <summary>
        /// Each hover helper works only when the current input module is a WindowSystemInputModule.
        /// With any other module, or when the last raycast hit nothing, it returns null. Otherwise
        /// it calls FindReferenceParent on the hit object for the requested type.
        /// </summary>
        public static IInteractableComponent GetHoveredInteractable() {
            
            var inputModule = EventSystem.current.currentInputModule as WindowSystemInputModule;
            if (inputModule == null) return null;

            var raycast = inputModule.GetCurrentRaycast();
            var go = raycast.gameObject;
            if (go != null) {
                return go.FindReferenceParent<IInteractableComponent>();
            }

            return null;
            
        }

        public static Selectable GetHoveredSelectable() {

            var inputModule = EventSystem.current.currentInputModule as WindowSystemInputModule;
            if (inputModule == null) return null;

            var raycast = inputModule.GetCurrentRaycast();
            var go = raycast.gameObject;
            if (go != null) {
                return go.FindReferenceParent<Selectable>();
            }

            return null;

        }

        public static IDraggable GetHoveredDraggable() {

            var inputModule = EventSystem.current.currentInputModule as WindowSystemInputModule;
            if (inputModule == null) return null;

            var raycast = inputModule.GetCurrentRaycast();
            var go = raycast.gameObject;
            if (go != null) {
                return go.FindReferenceParent<IDraggable>();
            }

            return null;

        }

        /// <summary>
        /// An index with no player is ignored. For a known index, the player re-reads its primary
        /// platform and reloads its icon sets.
        /// </summary>
        public void ReinitPlayerInput(InputPlayerIndex inputPlayerIndex, bool isKeyboardConnected, bool isJoystickConnected) {

            if (this.players.ContainsKey(inputPlayerIndex) == false) return;

            var player = this.players[inputPlayerIndex];
            player.ReinitPlatform();

        }
        
        /// <summary>
        /// Returns null outside play mode, when the manager is absent, or when the index has no
        /// player. A joystick default source asks for the Primary icon set and keyboard-and-mouse
        /// for the Secondary one; any other source keeps Primary.
        /// </summary>
        public static Sprite GetIcon(InputPlayerIndex playerIndex, Mode mode, Action action, JoystickButton joystickButton) {

            if (Application.isPlaying == false) return null;

            var platformPriority = PlatformPriority.Primary;
            var inputSource = JoystickInputModule.GetDefaultPlatformSource();
            if (inputSource == InputSource.Joystick) platformPriority = PlatformPriority.Primary;
            else if (inputSource == InputSource.KeyboardAndMouse) platformPriority = PlatformPriority.Secondary;
            
            var instance = Manager.instance;
            if (instance == null || instance.players == null || instance.players.ContainsKey(playerIndex) == false) return null;

            return instance.players[playerIndex].GetIcon(mode, action, joystickButton, platformPriority);

        }

        /// <summary>
        /// No duplicate check is made: adding the same handler twice for one key makes it fire
        /// twice per raise.
        /// </summary>
        public static void AddCallback(InputPlayerIndex playerMask, InputKey inputKey, System.Action<UnityEngine.Vector2> callback) {
            
            var item = new CallbackItem() {
                playerMask = playerMask,
                callback = callback,
                inputKey = inputKey,
            };
            Manager.instance.callbackItems.Add(item);
            
        }

        /// <summary>
        /// Removes every item whose mask shares a bit with playerIndex, whose key matches and whose
        /// delegate equals callback.
        /// </summary>
        public static void RemoveCallback(InputPlayerIndex playerIndex, InputKey inputKey, System.Action<UnityEngine.Vector2> callback) {
            
            Manager.instance.callbackItems.RemoveAll(x => x.IsValid(playerIndex, inputKey, callback));
            
        }

        /// <summary>
        /// Like RemoveCallback but ignores the delegate, clearing all handlers for that key and any
        /// overlapping mask.
        /// </summary>
        public static void RemoveCallbacks(InputPlayerIndex playerIndex, InputKey inputKey) {
            
            Manager.instance.callbackItems.RemoveAll(x => x.IsValid(playerIndex, inputKey));
            
        }

        public static void RaiseCallback(InputPlayerIndex playerIndex, InputKey inputKey, UnityEngine.Vector2 delta) {
            
            // Iterates a copy of the list, so a handler may add or remove callbacks during the
            // raise without breaking the enumeration.
            new List<CallbackItem>(Manager.instance.callbackItems).ForEach(x => {
                x.Raise(playerIndex, inputKey, delta);
            });
            
        }

        /// <summary>
        /// Tries the player's Primary icon set first and falls back to Secondary when that gives no
        /// sprite. The matched player is used directly, so the mask must match at least one player.
        /// </summary>
        public static Sprite GetIcon(InputPlayerIndex playerMask, InputKey inputKey) {

            var player = Manager.GetFirstPlayer(playerMask);
            
            var sprite = player.GetIcon(inputKey, PlatformPriority.Primary);
            if (sprite == null) sprite = player.GetIcon(inputKey, PlatformPriority.Secondary);

            return sprite;

        }

        /// <summary>
        /// Values beyond the table give None with a zero direction.
        /// </summary>
        public static InputKey ConvertJoystickInputToInputKey(JoystickButton joystickButton, out UnityEngine.Vector2 direction) {
            
            var index = (int)joystickButton;
            if (index >= Manager.inputKeyDictionary.Length) {
                direction = UnityEngine.Vector2.zero;
                return InputKey.None;
            }

            var key = Manager.inputKeyDictionary[index];
            Manager.inputKeyVectors.TryGetValue(key, out direction);

            return key;
            
        }

    }

}
