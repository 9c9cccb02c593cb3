/*
 * Turns the configured keyboard and joystick bindings into mode and action changes for the current
 * battle. Joystick buttons arrive as Rewired events for player 0, while keyboard keys are polled
 * through UpdateKeyboard. On either device, a handler advances only when its matched-key count
 * equals the device's shared count and its activation mode matches. Handlers report through
 * SetMode and SetAction, which only record pending changes; ApplyChanges then publishes them once
 * through Manager events and the battle root. InitRewired attaches the joystick path and
 * DeinitRewired detaches it.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Managers.Input;
using Rewired;
using UnityEngine;
using InputSource = BRINOLIO.Database.Input.InputSource;
using Mode = BRINOLIO.Database.Input.Mode;
using Action = BRINOLIO.Database.Input.Action;
namespace BRINOLIO.Gameplay.Modules.Input
{
    public class InputHandler
    {
        private readonly List<KeyboardHandler> keyboardHandlers;
        private readonly List<JoystickKeyHandler> joystickKeyHandlers;
        public InputConfig inputConfig { get; private set; }
        /// <summary>
        /// Highest matched-key count reached by the keyboard handlers in the last update. Only
        /// handlers sitting at this count are polled next, so a binding that has started matching
        /// keeps priority over ones that have not.
        /// </summary>
        public int keyboardMatchedCombinationsCount { get; private set; }
        public int joystickMatchedCombinationsCount { get; private set; }

        /// <summary>
        /// Set by SetMode or SetAction only when the value actually differs, and cleared by
        /// ApplyChanges once published.
        /// </summary>
        private bool isModeChanged, isActionChanged;
        private Mode activeMode;
        private Action activeAction;
        private InputSource _lastInputSource;

        /// <summary>
        /// The setter also copies the value to JoystickInputModule.lastInputSource, so both stay in
        /// step.
        /// </summary>
        public InputSource lastInputSource
        {
            get { return _lastInputSource; }
            private set
            {
                _lastInputSource = value;
                JoystickInputModule.lastInputSource = value;
            }
        }

        private JoystickInputModule joystickInputModule;

        public InputHandler(JoystickInputModule joystickInputModule)
        {
            inputConfig = joystickInputModule.inputConfig;
            this.joystickInputModule = joystickInputModule;
            keyboardHandlers = inputConfig.keyboardsItems.Select(x => new KeyboardHandler(this, x)).ToList();
            joystickKeyHandlers = inputConfig.joystickItems.Select(x => new JoystickKeyHandler(this, x)).ToList();
            // Assigning through the property rather than the field also zeroes every handler's
            // progress and sets activeMode.
            activationMode = Mode.Default;
        }

        private Mode _activationMode;

        /// <summary>
        /// Setting it starts matching from scratch: shared and per-handler counts are zeroed, and
        /// activeMode is made equal to the new value without flagging a mode change, so nothing is
        /// published.
        /// </summary>
        public Mode activationMode
        {
            get { return _activationMode; }
            set
            {
                _activationMode = value;
                activeMode = value;
                joystickMatchedCombinationsCount = 0;
                keyboardMatchedCombinationsCount = 0;
                foreach (var keyboardHandler in keyboardHandlers)
                {
                    keyboardHandler.matchedCombinationsCount = 0;
                }

                foreach (var joystickKeyHandler in joystickKeyHandlers)
                {
                    joystickKeyHandler.matchedCombinationsCount = 0;
                }
            }
        }


        public bool GetJoystickButton(Action action, Mode mode, ref JoystickButton joystickButton)
        {
            return inputConfig.GetJoystickButton(action, mode, ref joystickButton);
        }

        public void InitRewired()
        {
            // Only player 0 receives the delegate; if Rewired has no such player, joystick input
            // is never handled.
            var player = ReInput.players.GetPlayer(0);
            if (player == null)
                return;
            player.AddInputEventDelegate(EventDataDelegate, UpdateLoopType.Update, InputActionEventType.ButtonDoublePressStarted);
            player.AddInputEventDelegate(EventDataDelegate, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed);
            player.AddInputEventDelegate(EventDataDelegate, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased);
        }

        public void DeinitRewired()
        {
            if (ReInput.players == null)
                return;
            var player = ReInput.players.GetPlayer(0);
            if (player == null)
                return;
            player.RemoveInputEventDelegate(EventDataDelegate);
        }

        /// <summary>
        /// Returns true only for a just-pressed System1 during a battle, after restarting it, so
        /// the caller stops processing that event.
        /// </summary>
        private bool RestartLevel(JoystickButton joystickButton, InputActionEventType inputActionEventType)
        {
            if(Battle.current == null)
                return false;
            if (inputActionEventType != InputActionEventType.ButtonJustPressed)
                return false;
            if (joystickButton != JoystickButton.System1)
                return false;
            Battle.current.RestartWithLastMatchingParameters();
            return true;
        }

        private void EventDataDelegate(InputActionEventData data)
        {
            if (data.eventType == InputActionEventType.Update)
                return;
            if (Battle.current == null || Battle.current.status != Battle.Status.Started)
                return;
            if (data.eventType != InputActionEventType.ButtonDoublePressStarted && data.eventType != InputActionEventType.ButtonJustPressed && data.eventType != InputActionEventType.ButtonJustReleased)
                return;
            JoystickButton joystickButton;
            try
            {
                // Rewired action names are mapped onto JoystickButton by member name, ignoring
                // case. A name with no matching member throws ArgumentException and the event is
                // dropped.
                joystickButton = (JoystickButton)System.Enum.Parse(typeof(JoystickButton), data.actionName, true);
            }
            catch (System.ArgumentException)
            {
                return;
            }

            if(RestartLevel(joystickButton,data.eventType))
                return;
            // Left stick axes never take part in combinations.
            if (joystickButton == JoystickButton.LeftStickVertical || joystickButton == JoystickButton.LeftStickHorizontal)
                return;
            var previosMatchedCombinationsCount = joystickMatchedCombinationsCount;
            // A handler takes part when it belongs to the current activation mode and has matched
            // as many buttons as the shared count. A double-press event also admits a double-click
            // binding on the pressed button at any count, provided activeMode still equals
            // activationMode.
            var validJoystickHandlers = joystickKeyHandlers.Where(x => x.activationMode == activationMode
                                                                       && (x.matchedCombinationsCount == joystickMatchedCombinationsCount
                                                                           || data.eventType == InputActionEventType.ButtonDoublePressStarted && x.isDoubleClick && x.buttons[0] == joystickButton && x.activationMode == activeMode)).ToList();
            if (validJoystickHandlers.Count > 0)
            {
                // Max walks every handler in the list, so each one runs HandleKeyAction before the
                // largest resulting count becomes the shared count. Example: with handlers {A,B}
                // and {C,D} both at 0, pressing A moves the first to 1, so the shared count
                // becomes 1 and only handlers at 1 see the next press.
                joystickMatchedCombinationsCount = validJoystickHandlers.Max(x =>
                {
                    x.HandleKeyAction(data.eventType, joystickButton);
                    return x.matchedCombinationsCount;
                });
            }

            if (activationMode == Mode.None || activationMode == Mode.Default)
            {
                // When the last held button of a combination is released, the count falls back to
                // 0 and the None or Default activation modes return to Default. SetMode only flags
                // this if a combination had switched the mode away.
                if (previosMatchedCombinationsCount > joystickMatchedCombinationsCount && joystickMatchedCombinationsCount == 0)
                {
                    SetMode(Mode.Default, lastInputSource);
                }
            }

            // Runs even when nothing changed; ApplyChanges returns at once in that case.
            ApplyChanges();
        }

        private void SetMode(Mode mode, InputSource inputSource)
        {
            if (activeMode != mode)
            {
                isModeChanged = true;
                lastInputSource = inputSource;
            }
            activeMode = mode;
        }

        private void SetAction(Action action, InputSource inputSource)
        {
            if (activeAction != action)
            {
                isActionChanged = true;
                lastInputSource = inputSource;
            }
            activeAction = action;
        }

        /// <summary>
        /// Publishes the action first, then the mode, each through its Manager event. Only the
        /// changed values are written onto the joystick event data, which is then passed to the
        /// battle root when a battle exists.
        /// </summary>
        private void ApplyChanges()
        {
            if (!isActionChanged && !isModeChanged)
                return;

            var joystickEvent = joystickInputModule.GetJoystickEventData();
            joystickEvent.inputSource = lastInputSource;
            if (isActionChanged)
            {
                Manager.onActionFired.Invoke(activeAction, lastInputSource);
                isActionChanged = false;
                joystickEvent.action = activeAction;
            }
            if (isModeChanged)
            {
                Manager.onModeChanged.Invoke(activeMode, lastInputSource);
                isModeChanged = false;
                joystickEvent.mode = activeMode;
            }

            // Cleared so that a later SetAction with the same action still counts as a change and
            // fires again.
            activeAction = Action.None;
            var battle = Battle.current;
            if(battle == null)
                return;
            battle.GetRoot().OnJoystickKey(joystickEvent);
        }

        public void UpdateKeyboard()
        {
            var previosMatchedCombinationsCount = keyboardMatchedCombinationsCount;
            var hasValidHandler = false;
            // The cache is a reused field, so it must be emptied before collecting this update's
            // eligible handlers.
            keyboardHandlerCache.Clear();
            for (var index = 0; index < keyboardHandlers.Count; index++)
            {
                var keyboardHandler = keyboardHandlers[index];
                if (keyboardHandler.matchedCombinationsCount == keyboardMatchedCombinationsCount && keyboardHandler.activationMode == activationMode)
                {
                    keyboardHandlerCache.Add(keyboardHandler);
                    hasValidHandler = true;
                }
            }

            if (hasValidHandler)
            {
                // hasValidHandler guarantees at least one entry, so max always ends at 0 or more.
                var max = int.MinValue;
                for (var index = 0; index < keyboardHandlerCache.Count; index++)
                {
                    var keyboardHandler = keyboardHandlerCache[index];
                    keyboardHandler.Update();
                    if (max <= keyboardHandler.matchedCombinationsCount)
                        max = keyboardHandler.matchedCombinationsCount;
                }
                keyboardMatchedCombinationsCount = max;
            }

            if (activationMode == Mode.None || activationMode == Mode.Default)
            {
                if (previosMatchedCombinationsCount > keyboardMatchedCombinationsCount && keyboardMatchedCombinationsCount == 0)
                {
                    // As on the joystick path, releasing every key of a combination returns the
                    // None and Default activation modes to Default.
                    SetMode(Mode.Default, lastInputSource);
                }
            }

            ApplyChanges();
        }

        /// <summary>
        /// Reused by every UpdateKeyboard call to collect eligible handlers without allocating a
        /// new list each time.
        /// </summary>
        private readonly List<KeyboardHandler> keyboardHandlerCache = new List<KeyboardHandler>();

        private abstract class KeyHandler
        {
            public KeyHandler(InputHandler inputHandler, InputConfig.KeyItem keyItem)
            {
                this.inputHandler = inputHandler;
                action = keyItem.action;
                mode = keyItem.mode;
                activationMode = keyItem.activationMode;
            }

            public Mode mode { get; private set; }
            public Action action { get; private set; }
            public InputHandler inputHandler { get; private set; }
            public Mode activationMode { get; private set; }
            private int _matchedCombinationsCount;

            /// <summary>
            /// Clamped at 0, so a release that arrives when nothing is matched leaves the count at
            /// 0 instead of going negative.
            /// </summary>
            public int matchedCombinationsCount
            {
                get { return _matchedCombinationsCount; }
                set
                {
                    _matchedCombinationsCount = Mathf.Max(0,value);
                }
            }

            /// <summary>
            /// Called after the count changes. Reaching the first key selects the binding's mode,
            /// or its action if it has no mode; reaching the second key fires the action. Example:
            /// a two-key binding with both a mode and an action switches mode on the first key and
            /// fires the action on the second.
            /// </summary>
            protected void CheckButtonsCombination()
            {
                switch (matchedCombinationsCount)
                {
                    case 1:
                        if (mode != Mode.None)
                            SetMode();
                        else if (action != Action.None)
                            SetAction();
                        break;
                    case 2:
                        SetAction();
                        break;
                }
            }

            protected void SetMode()
            {
                if (mode != Mode.None)
                    inputHandler.SetMode(mode, myInputSource);
            }

            protected void SetAction()
            {
                if (action != Action.None)
                    inputHandler.SetAction(action, myInputSource);
            }

            public abstract InputSource myInputSource { get; }
        }

        private class KeyboardHandler : KeyHandler
        {
            public KeyboardHandler(InputHandler inputHandler, InputConfig.KeyboardItem keyboardItem) : base(inputHandler, keyboardItem)
            {
                // Either key may be KeyCode.None and is then never counted, so a single-key
                // binding tops out at one matched key.
                key1 = keyboardItem.key1.key;
                key2 = keyboardItem.key2.key;
            }

            public KeyCode key1 { get; private set; }
            public KeyCode key2 { get; private set; }

            public override InputSource myInputSource
            {
                get { return InputSource.KeyboardAndMouse; }
            }

            public void Update()
            {
                // GetKey is true for as long as a key is held. Step 2 is reached once both keys
                // are held, and the count returns to 0 when both are released.
                int index = 0;
                if (key1 != KeyCode.None && UnityEngine.Input.GetKey(key1))
                    index += 1;
                if (key2 != KeyCode.None && UnityEngine.Input.GetKey(key2))
                    index += 1;
                // CheckButtonsCombination runs only when the number of held keys changes, so
                // keeping keys held does not fire again.
                if (index != matchedCombinationsCount)
                {
                    matchedCombinationsCount = index;
                    CheckButtonsCombination();
                }
            }
        }

        private class JoystickKeyHandler : KeyHandler
        {
            /// <summary>
            /// Order matters: button1 must be pressed before button2. When both are the same
            /// non-None button, the binding is a double-click and ignores ordinary presses.
            /// </summary>
            public readonly JoystickButton[] buttons = new JoystickButton[2];

            public JoystickKeyHandler(InputHandler inputHandler, InputConfig.JoystickItem joystickItem) : base(inputHandler, joystickItem)
            {
                buttons[0] = joystickItem.button1;
                buttons[1] = joystickItem.button2;
            }

            public bool isDoubleClick { get { return buttons[0] == buttons[1] && buttons[0] != JoystickButton.None; } }

            public override InputSource myInputSource
            {
                get { return InputSource.Joystick; }
            }

            public void HandleKeyAction(InputActionEventType inputActionEventType, JoystickButton joystickButton)
            {
                switch (inputActionEventType)
                {
                    case InputActionEventType.ButtonJustPressed:
                        // After both buttons match, the count is 2, past the end of the array. It
                        // is pulled back to 1, so a further press of buttons[1] reaches 2 again
                        // and fires the action once more.
                        if (matchedCombinationsCount >= buttons.Length)
                            matchedCombinationsCount = buttons.Length - 1;
                        if (buttons[0] != buttons[1] && joystickButton == buttons[matchedCombinationsCount])
                        {
                            matchedCombinationsCount++;
                            CheckButtonsCombination();
                        }
                        break;

                    case InputActionEventType.ButtonJustReleased:
                        // Any released button lowers the count by one, whichever button it was.
                        matchedCombinationsCount--;
                        break;

                    case InputActionEventType.ButtonDoublePressStarted:
                        // Fires only from a rest state and leaves the count unchanged, so the
                        // shared joystick count is not advanced by a double-click.
                        if (buttons[0] == buttons[1] && buttons[0] == joystickButton && matchedCombinationsCount == 0)
                            SetAction();
                        break;
                }
            }
        }
    }
}
