namespace BRINOLIO.Database.Things
{
    using BRINOLIO.ServerApi.Things;

    /// <summary>
    /// Streamer trophy: the streamer's link and the localization key of the button that opens it.
    /// </summary>
    public class ThingStreamer : ThingDataBase
    {
        public string url;
        public string button;

        public ThingStreamer(ThingStreamerTO data) : base(data)
        {
            this.url = data.u;
            this.button = data.b;
        }
    }
}
