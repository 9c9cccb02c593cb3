namespace BRINOLIO.Managers.Input {
    /// <summary>
    /// Which of a player's two icon sets to read: the active platform's, or the default one kept as
    /// a fallback.
    /// </summary>
    public enum PlatformPriority {

        Primary,
        Secondary,

    }
}
