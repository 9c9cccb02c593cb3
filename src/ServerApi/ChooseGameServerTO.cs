/*
 * Bundles map, mode, winMode, conditions, group, player count and hero client id into one ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class ChooseGameServerTO : ModelTO
    {
        public int mapId;
        public int mode;
        public int winMode;
        public int conditions;
        public string group;
        public int playersCount;
        public int heroClientId;
    }
}
