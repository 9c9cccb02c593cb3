/*
 * Holds the player's stored settings and the details the client uses to reach its servers.
 * LoadLocalProperties reads startup properties from an XML file in the working directory.
 * LoadContext then builds a static Context whose UpdateHost turns those properties and the network
 * board's local flag into an auth URL, and passes any stats host to the A/B testing and analytics
 * services. The manager's host and port getters forward to that Context, which prefers values from
 * an auth response once UpdateHosts supplies one. Settings are JSON in PlayerPrefs, loaded after
 * authentication, and static helpers build bot profiles, fetch other users' profiles and map
 * avatar textures.
 */
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI.Windows.Extensions;
using Tiny = UnityEngine.UI.Windows.Extensions.Tiny;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Database.Managers;
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Managers.Multiplayer;

using System.Collections.Generic;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.ABTesting;
using UW_ABTest = UnityEngine.UI.Windows.Plugins.ABTesting.Services.UIWService;
using UnityEngine.UI.Windows.Plugins.Analytics;
using Analytics_UIW = UnityEngine.UI.Windows.Plugins.Analytics.Services.UIWService;

namespace BRINOLIO.Managers {
    public class UsersManager : BaseManager<UsersManager>
    {
        #region  SERIALIZATION CLASSES
        /// <summary>
        /// Read from an XML root element named properties. Each public field maps to a child
        /// element, and a field missing from the file keeps its default of null, 0 or false.
        /// </summary>
        [XmlRoot("properties")]
        public class LocalProperties
        {
            #region FIELDS
            public string duid;
            public string authHost;
            public int authPort;
            public string statHost;
            public int devKey;
            public bool noSteam;
            #endregion
            
            #region METHODS
            /// <summary>
            /// FileMode.Create truncates an existing file, so the whole file is replaced by the
            /// current field values.
            /// </summary>
            public void Save(string path)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LocalProperties));
                using (FileStream stream = new FileStream(path, FileMode.Create))
                {
                    serializer.Serialize(stream, this);
                }
            }

            public bool IsValidDUID()
            {
                return !string.IsNullOrEmpty(this.duid);
            }
            
            /// <summary>
            /// Throws if the file is missing, because FileMode.Open does not create it;
            /// LoadSilently checks that the file exists first.
            /// </summary>
            public static LocalProperties Load(string path)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LocalProperties));
                using (FileStream stream = new FileStream(path, FileMode.Open))
                {
                    return serializer.Deserialize(stream) as LocalProperties;
                }
            }

            /// <summary>
            /// Reads local.xml from the process working directory. A missing file logs a warning
            /// and yields an empty instance instead of null, with null hosts, zero ports and no
            /// duid.
            /// </summary>
            public static LocalProperties LoadSilently()
            {
                string path = Path.Combine(Directory.GetCurrentDirectory(), "local.xml");
                if (File.Exists(path) == true) return Load(path);
                Debug.LogWarning("File doesn't exists: " + path);
                return new LocalProperties();
            }

            /// <summary>
            /// Uses the same XML format as Load, but parses it from a string instead of a file.
            /// </summary>
            public static LocalProperties LoadFromText(string text)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LocalProperties));
                return serializer.Deserialize(new StringReader(text)) as LocalProperties;
            }
            #endregion
        }

        #endregion
        #region CONTEXT CLASS
        /// <summary>
        /// Works out server endpoints. Before UpdateHosts is called, hosts come from UpdateHost's
        /// local properties and ports are 0. Afterwards each non-null host in the auth response
        /// takes precedence.
        /// </summary>
        public class Context
        {
            // PROPERTIES
            #region PROPERTIES
            public bool inEmulator { get { return BaseManager<NetworkManager>.instance.board.inEmulator; } }
            /// <summary>
            /// These flags are read from NetworkManager's board on every access rather than stored.
            /// </summary>
            public bool inLocal { get { return BaseManager<NetworkManager>.instance.board.inLocal; } }
            public bool realMatch { get { return BaseManager<NetworkManager>.instance.board.realMatch; } }
            public string group { get; set; }
            private string hostAuthHttp;
            private string host;
            private string statHost;
            private AuthResponseTO hostsTo;

            #endregion

            // GENERAL METHODS
            #region CLASS METHODS

            public string GetHostAuthHttp()
            {
                return this.hostAuthHttp;
            }

            /// <summary>
            /// Returns 0 until an auth response has been supplied through UpdateHosts; GetLinkPort
            /// behaves the same way.
            /// </summary>
            public int GetGamePort() {
                if ( hostsTo == null ) {
                    return 0;
                }
                return hostsTo.gamePort;
            }

            public int GetLinkPort() {
                if ( hostsTo == null ) {
                    return 0;
                }
                return hostsTo.chatPort;
            }

            public void SetStatHost(string host) {
                this.statHost = host;
            }

            /// <summary>
            /// Falls back in order: the response's game host, then the response's chat host, then
            /// the auth host chosen by UpdateHost. For example, a response with only chatHost set
            /// returns that chat host.
            /// </summary>
            public string GetGameHost() {
                if ( hostsTo != null && hostsTo.gameHost != null) {
                    return hostsTo.gameHost;
                }
                return GetLinkHost();
            }

            public string GetLinkHost() {
                if ( hostsTo != null && hostsTo.chatHost != null) {
                    return hostsTo.chatHost;
                }
                return host;
            }

            /// <summary>
            /// The response's httpHost always gets an https scheme. Without it, the full auth URL
            /// is returned, scheme and any port included.
            /// </summary>
            public string GetLinkHostHttp() {
                if ( hostsTo != null && hostsTo.httpHost != null) {
                    return "https://" + hostsTo.httpHost;
                }
                return hostAuthHttp;
            }

            public void UpdateHosts(AuthResponseTO to) {
                hostsTo = to;
            }

            /// <summary>
            /// Must run after the local properties are loaded, because it dereferences
            /// UsersManager.localProperties. Host priority is an explicit authHost from local.xml,
            /// then localhost when the board is in local mode, then a fixed default host.
            /// </summary>
            public void UpdateHost()
            {
                var props = UsersManager.localProperties;
                var board = BaseManager<NetworkManager>.instance.board;

                int hostAuthPort = 0;

                if ( props.authHost != null ) {
                    this.host = props.authHost;
                    hostAuthPort = props.authPort;
                } else if ( board.inLocal == true ) {
                    this.host = "localhost";
                    hostAuthPort = 8888;
                } else {
                    this.host = "auth.game-server.example";
                }

                if (hostAuthPort <= 0 )
                {
                    hostAuthHttp = "https://" + host;
                }
                else
                {
                    hostAuthHttp = "http://" + host + ":" + hostAuthPort;
                }

                // An empty or missing statHost leaves the A/B testing and analytics services on
                // whatever host they already had.
                this.statHost = props.statHost;
                if (string.IsNullOrEmpty(this.statHost) == false)
                {
                    ServiceManager<UnityEngine.UI.Windows.Plugins.ABTesting.ABTesting>.ForEachService<UW_ABTest>((service) =>
                    {
                        service.host = this.statHost;
                    }, false);

                    ServiceManager<UnityEngine.UI.Windows.Plugins.Analytics.Analytics>.ForEachService<Analytics_UIW>((service) =>
                    {
                        service.host = this.statHost;
                    }, false);
                }

                Debug.Log("auth link: " + hostAuthHttp);
                Debug.Log("stat link: " + (string.IsNullOrEmpty(this.statHost) == false ? this.statHost : "Default"));
            }

            #endregion
        }
        #endregion

        // GENERAL FIELDS
        #region FIELDS
        
        public User.Settings settings;
        /// <summary>
        /// Both statics are set by LoadLocalProperties and LoadContext. The instance getters below
        /// and GetUID dereference them, so those loaders must run first.
        /// </summary>
        public static Context context;
        public static LocalProperties localProperties;
        #endregion

        /// <summary>
        /// The key has the form Managers|&lt;runtime type name&gt;, for example
        /// Managers|UsersManager.
        /// </summary>
        public override LocalizationKey GetCaption()
        {
            return new LocalizationKey(string.Format("Managers|{0}",
                this.GetType().Name));
        }

        public static void LoadLocalProperties() {
            localProperties = LocalProperties.LoadSilently();
        }

        /// <summary>
        /// Replaces any previous Context, which drops hosts received earlier through UpdateHosts.
        /// </summary>
        public static void LoadContext() {
            UsersManager.context = new Context();
            UsersManager.context.UpdateHost();
        }

        // USER SETTINGS
        #region USER SETTINGS
        public void Save()
        {
            // Settings are stored as JSON under one PlayerPrefs key, and PlayerPrefs.Save writes
            // them to disk straight away.
            PlayerPrefs.SetString("Local.User.Settings", Tiny.Json.Encode(settings, false));
            PlayerPrefs.Save();
        }

        public void Load()
        {
            // A missing key yields an empty string, and whitespace-only data counts as absent
            // after Trim.
            var json = PlayerPrefs.GetString("Local.User.Settings", string.Empty).Trim();
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    // A decode failure is swallowed and leaves settings as they were. On first
                    // load that is null, which triggers the defaults below.
                    settings = Tiny.Json.Decode<User.Settings>(json);
                }
                catch (System.Exception)
                {
                    // ignored
                }
            }

            var initDefault = false;
            if (settings == null)
            {
                settings = new User.Settings().Default();
                initDefault = true;
            }

            // Initialize and Apply run for both decoded and default settings, so stored values
            // take effect at load time.
            settings.Initialize();
            settings.Apply();

            // Only freshly created defaults are written back; decoded settings are not saved
            // again.
            if (initDefault == true) this.Save();
        }

        #endregion

        public string GetHostAuth() {
            return UsersManager.context.GetHostAuthHttp();
        }

        public string GetLinkHostHttp() {
            return UsersManager.context.GetLinkHostHttp();
        }

        public string GetGameHost() {
            return UsersManager.context.GetGameHost();
        }

        public int GetGamePort() {
            return UsersManager.context.GetGamePort();
        }

        public int GetLinkPort() {
            return UsersManager.context.GetLinkPort();
        }

        public string GetLinkHost() {
            return UsersManager.context.GetLinkHost();
        }

        #region BASE MANAGER IMPLEMENTATION
        /// <summary>
        /// Load runs synchronously when this method is called, before the base coroutine is
        /// created.
        /// </summary>
        public override IEnumerator InitializeAfterAuth(System.Action callback)
        {
            this.Load();
            return base.InitializeAfterAuth(callback);
        }
        #endregion

        /// <summary>
        /// A non-empty duid from local.xml overrides the platform device id. The result is trimmed
        /// in both cases.
        /// </summary>
        public static string GetUID()
        {
            var deviceId = SocialUtils.GetDeviceID();
            if (UsersManager.localProperties.IsValidDUID() == true)
            {
                deviceId = UsersManager.localProperties.duid;
            }
            deviceId = deviceId.Trim();
            return deviceId;
        }

        /// <summary>
        /// Builds an opponent that owns every hero with a positive clientId, all at heroLevel with
        /// empty statistics, and plays one of them chosen at random.
        /// </summary>
        public static SocialPlatforms.IProfile GetGeneratedBotInfo(BotFriendInfo botFriendInfo, int heroLevel = 2) {

            var botInfo = new BotProfile();

            // Heroes
            var heroes = HeroesManager.GetItems();
            var botHeroes = new List<ProfileResponseTO.HeroClientTO>();
            for (int i = 0; i < heroes.Length; i++) {
                if (heroes[i] == null || heroes[i].info.clientId <= 0) continue;
                botHeroes.Add(new ProfileResponseTO.HeroClientTO() {
                    clientId = heroes[i].info.clientId,
                    stat = new ProfileResponseTO.StatisticTO(),
                    level = heroLevel
                });
            }
            botInfo.SetHeroes(botHeroes);

            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Count-1 can be chosen.
            var botHeroId = botHeroes[UnityEngine.Random.Range(0, botHeroes.Count)].clientId;
            // A friend bot copies identity, avatar, league, experience and AI complexity from the
            // friend data. Otherwise the bot gets server id -1 and a generated name.
            if (botFriendInfo != null) {
                botInfo.SetServerUserId(botFriendInfo.data.userId);
                botInfo.SetUserName(botFriendInfo.data.name);
                botInfo.SetAvatarIndex(botFriendInfo.data.avatarIndex);
                botInfo.SetLeagueIndex(botFriendInfo.data.leagueIndex);
                botInfo.SetExperience(botFriendInfo.data.exp);
                botInfo.SetHeroClientId(botHeroId);
                botInfo.SetAIComplexity(botFriendInfo.aiComplexity);
            } else {
                botInfo.SetServerUserId(-1L);
                // Integer Random.Range excludes its upper bound, so the suffix lies between 11111
                // and 99998.
                botInfo.SetUserName(string.Format("WarlordBot{0}", UnityEngine.Random.Range(11111, 99999)));
                botInfo.SetHeroClientId(botHeroId);
            }

            return botInfo;
        }

        public static MultiplayerManager.Matching.Result.PlayerConnectionInfo.UserInfo GetGeneratedBotInfo(IBotProfile botInfo, int heroId, int heroLevel) {

            return new MultiplayerManager.Matching.Result.PlayerConnectionInfo.UserInfo(botInfo, heroId, heroLevel);

        }

        /// <summary>
        /// Errors are logged and reported only through onError. callback fires only after
        /// UserProfile.SetInfo signals completion, so it may run later than the network response.
        /// </summary>
        public static void LoadUserInfo(long userId, System.Action<SocialPlatforms.IProfile> callback, System.Action<IResponse> onError = null)
        {

            NetworkManager.LoadUserInfo(userId, (resp) =>
            {

                if (resp.WithError() == true) {
                    Debug.LogWarningFormat("LoadUserInfo() loading error with id {0}: {1}", userId, resp.error.text);
                    if (onError != null) onError(resp);
                    return;
                }

                // Update user info
                var userInfo = new UserProfile();
                userInfo.SetInfo(resp.data, () => {
                    if ( callback != null ) callback(userInfo);
                });
            });

        }

        /// <summary>
        /// Keys are 1-based avatar indices: the texture at array position 0 is stored under key 1,
        /// so three avatars give keys 1, 2 and 3.
        /// </summary>
        public static Dictionary<int, Texture2D> GetMyAvatars() {

            var avatarDict = new Dictionary<int, Texture2D>();
            var avatars = DatabaseManager.GetSource<Texture2D[]>((db) => db.avatars);
            for (int i = 0; i < avatars.Length; ++i) {

                var avatar = avatars[i];
                avatarDict.Add(i+1, avatar);

            }
            return avatarDict;

        }

    }

}
