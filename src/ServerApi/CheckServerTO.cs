/*
 * Server-check request carrying a client string, a version id and an api value.
 */
namespace BRINOLIO.ServerApi
{
    public class CheckServerTO : ModelTO
    {
        public string client;
        public int versionId;
        public int api = -90;
    }
}
