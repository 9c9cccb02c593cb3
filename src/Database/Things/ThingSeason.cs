namespace BRINOLIO.Database.Things
{
    using BRINOLIO.ServerApi.Things;

    /// <summary>
    /// Season trophy: the place the player finished the season in.
    /// </summary>
    public class ThingSeason : ThingDataBase
    {
        public int place;

        public ThingSeason(ThingSeasonTO data) : base(data)
        {
            this.place = data.p;
        }
    }
}
