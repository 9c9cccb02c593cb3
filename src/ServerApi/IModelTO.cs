namespace BRINOLIO.ServerApi {
    /// <summary>
    /// Marks a transfer object; ModelTO implements it, and RequestData, ResponseData and the
    /// Connector calls take only such types as their payload.
    /// </summary>
    public interface IModelTO {

    } // IModelTO

}
