namespace BRINOLIO.Managers.Replays
{
    /// <summary>
    /// A stored replay's history item, as raw serialized bytes read from the storage.
    /// </summary>
    public interface IReplayHistoryData
    {
        byte[] data { get; }
    }
}
