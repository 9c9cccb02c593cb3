namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    /// <summary>
    /// Indexes of the local players' profiles, as GetLocalProfile takes them.
    /// </summary>
    public static class PlayerIndex
    {
        public const int One = 0;
    }
}
