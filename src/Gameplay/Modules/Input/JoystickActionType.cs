namespace BRINOLIO.Gameplay.Modules.Input
{
    /// <summary>
    /// What a joystick event is: a button going down or up, or an analog stick value.
    /// </summary>
    public enum JoystickActionType
    {
        Down,
        Up,
        Analog,
    }
}
