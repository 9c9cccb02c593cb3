/*
 * Authentication request: client version, login type, credentials for each login type, and device
 * and store details.
 */
namespace BRINOLIO.ServerApi
{
    public class AuthTO : ModelTO
    {
        public enum AuthType : byte
        {
            GUEST,
            EMAIL,
            FB,
            VK,
            ACCESS_ID,
            STEAM,
            PSN,
            APPLE,
            SECURE_LINK
        }

        public string client;
        public int versionId;
        /// <summary>
        /// Holds an AuthType value as a byte; enum members are numbered by their order, so
        /// reordering AuthType changes the stored number.
        /// </summary>
        public byte authType;
        public int api = -90;

        public string secureLink;
        public string duid;

        public string accessId;
        public string accessToken;
        public string email;
        public string password;
        public int devKey;
        public string guid;

        public string platform;
        public string market;
        public string deviceInfo;
    }
}
