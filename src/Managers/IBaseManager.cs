namespace BRINOLIO.Managers {

/// <summary>
/// The root manager: every other manager is handed to it on creation, and it reports each manager
/// it starts, with the phase progress, to the callback set here.
/// </summary>
public interface IBaseManager {

    void SetCallback(System.Action<IManager, float> onManager);

    void OnCreateManager(IManager manager);

}

}
