namespace BRINOLIO.Database.Map
{
    /// <summary>
    /// HUD corner that shows a map player's hero; None takes the player's own slot.
    /// </summary>
    public enum UICorner : byte
    {
        None = 0x0,
        LeftTop = 0x1,
        LeftBottom = 0x2,
        RightTop = 0x3,
        RightBottom = 0x4,
    }
}
