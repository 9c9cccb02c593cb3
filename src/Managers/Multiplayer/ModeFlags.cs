namespace BRINOLIO.Managers.Multiplayer
{
    /// <summary>
    /// The map's game modes read as bits (the mode enum's FFA 0x1 and COOP 0x2), so a map that
    /// allows several modes can be tested for each.
    /// </summary>
    [System.Flags]
    public enum ModeFlags
    {
        None = 0,
        FFA = 0x1,
        COOP = 0x2,
    }
}
