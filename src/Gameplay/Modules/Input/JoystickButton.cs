namespace BRINOLIO.Gameplay.Modules.Input
{
    /// <summary>
    /// Pad buttons and sticks, named as the input actions are, numbered from 0 in this order: the
    /// input manager maps each value to a key by its index (System1 and None map to no key).
    /// </summary>
    public enum JoystickButton
    {
        Up,
        Right,
        Down,
        Left,
        A,
        B,
        X,
        Y,
        RB,
        RT,
        LB,
        LT,
        Back,
        Start,
        System1,
        None,
        LeftStickHorizontal,
        LeftStickVertical,
    }
}
