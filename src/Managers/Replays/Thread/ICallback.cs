namespace BRINOLIO.Managers.Replays.Thread
{
    /// <summary>
    /// A result queued by a worker thread, invoked later on the main thread.
    /// </summary>
    public interface ICallback
    {
        void Invoke();
    }
}
