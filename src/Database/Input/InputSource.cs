namespace BRINOLIO.Database.Input {
    /// <summary>
    /// The device the player last used.
    /// </summary>
    public enum InputSource {

        None = 0,
        Touch,
        KeyboardAndMouse,
        Joystick,

    }
}
