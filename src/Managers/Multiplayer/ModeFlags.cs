namespace BRINOLIO.Managers.Multiplayer
{
    /// <summary>
    /// The map's game modes read as bits, so a map that allows several modes can be tested for each.
    /// The values are those of BRINOLIO.Database.Map.Mode.
    /// </summary>
    [System.Flags]
    public enum ModeFlags
    {
        None = 0,
        FFA = (int)BRINOLIO.Database.Map.Mode.FFA,
        COOP = (int)BRINOLIO.Database.Map.Mode.COOP,
    }
}
