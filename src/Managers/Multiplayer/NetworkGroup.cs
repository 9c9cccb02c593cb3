namespace BRINOLIO.Managers.Multiplayer
{
    /// <summary>
    /// Network objects are numbered per group; a package carries its group as a byte. Default is
    /// the group that FindNetworkObject(networkId) searches.
    /// </summary>
    public enum NetworkGroup : byte
    {
        Default = 0,
        Players = 1,
        Points = 2,
    }
}
