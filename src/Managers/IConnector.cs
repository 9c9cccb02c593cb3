namespace BRINOLIO.Managers {

/// <summary>
/// Marks the HTTP API connector; its setters return it as this type.
/// </summary>
public interface IConnector {

}

}
