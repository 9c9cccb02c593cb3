using Rewired;

namespace  BRINOLIO.Gameplay.Modules.Input
{
    /// <summary>
    /// The module's device part: it follows Rewired's controller connections, which decide
    /// isJoystickConnected and isKeyboardConnected (read by the console key hints and the pad
    /// selectors of the windows).
    /// </summary>
    public partial class JoystickInputModule
    {
        /// <summary>
        /// Called once from Initialize_INTERNAL, after the input handler's own Rewired setup.
        /// </summary>
        private void InitRewired()
        {
            ReInput.ControllerConnectedEvent += this.OnControllerConnected;
            ReInput.ControllerDisconnectedEvent += this.OnControllerDisconnected;

            this.CheckConnectedDevices();
        }

        private void CheckConnectedDevices()
        {
            JoystickInputModule.isJoystickConnected = ReInput.controllers.joystickCount > 0;
            JoystickInputModule.isKeyboardConnected = ReInput.controllers.Keyboard != null;
        }
    }
}
