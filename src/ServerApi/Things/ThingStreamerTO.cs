/*
 * Extends ThingDataBaseTO with two strings named u and b.
 */
namespace BRINOLIO.ServerApi.Things
{
    public class ThingStreamerTO : ThingDataBaseTO
    {
        public string u;
        public string b;
    }
}
