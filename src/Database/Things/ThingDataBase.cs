namespace BRINOLIO.Database.Things
{
    using BRINOLIO.ServerApi.Things;

    /// <summary>
    /// Client side of a trophy's data, built from the payload the server sent for it (the class
    /// is named by the trophy's ThingInfo). Trophies whose payload carries nothing use this class
    /// itself.
    /// </summary>
    public class ThingDataBase
    {
        public ThingDataBase(ThingDataBaseTO data)
        {
        }
    }
}
