/*
 * Holds a host, a port and an isLike flag as plain fields.
 */
namespace BRINOLIO.ServerApi
{
    public class ChooseGameServerResponseTO : ModelTO
    {
        public bool isLike;
        public string host;
        public int port;
    }
}
