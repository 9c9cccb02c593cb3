namespace BRINOLIO.Managers {

/// <summary>
/// A manager that the root manager starts in three phases. Each phase is a coroutine that must call
/// its callback when done, or the root waits for it forever.
/// </summary>
public interface IManager {

    /// <summary>
    /// Runs once, right after the manager has been created and registered with the root.
    /// </summary>
    void OnCreate();

    System.Collections.IEnumerator Initialize(System.Action callback);

    System.Collections.IEnumerator InitializeLate(System.Action callback);

    System.Collections.IEnumerator InitializeAfterAuth(System.Action callback);

}

}
