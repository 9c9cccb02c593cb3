/*
 * Authentication reply: user id and access data, a result code, a new-account flag, and hosts and
 * ports for the HTTP, game and chat servers.
 */
namespace BRINOLIO.ServerApi
{
    public class AuthResponseTO : ModelTO
    {
        public enum AuthResult : byte
        {
            OK,
            KO
        }

        public long userId;
        public string accessId;
        public string token;
        public string secureLink;
        public string gameCenterId;

        public int result;
        public bool isNew;

        public string httpHost;
        public string gameHost;
        public int gamePort;

        public string chatHost;
        public int chatPort;
    }
}
