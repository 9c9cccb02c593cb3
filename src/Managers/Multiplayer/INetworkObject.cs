namespace BRINOLIO.Managers.Multiplayer
{
    /// <summary>
    /// An object that RPCs can reach: the multiplayer manager gives it a group and an id on
    /// registration, and a package names its target by the two.
    /// </summary>
    public interface INetworkObject
    {
        NetworkGroup networkGroup { get; set; }
        ushort networkId { get; set; }
    }
}
