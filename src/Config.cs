/*
 * Holds the game's fixed settings as constants and static fields, grouped into nested static
 * classes by area. No logic runs here; other code reads these values. Many of the strings are
 * lookup keys or templates with {0}-style slots, not text to show as is. const members are
 * compiled into every caller. The static non-const strings and LocalizationKey fields are ordinary
 * fields that code can reassign at run time.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Database;

namespace BRINOLIO {
    public static class Config {

        #region --- СВЯЗЬ
	
        /// <summary>
        /// Pieces for a support mail link. EMAIL_TO and EMAIL_SUBJECT are key strings to be looked
        /// up, not the address or subject themselves. EMAIL_STRING takes recipient, subject and
        /// body in slots 0, 1 and 2. The result is a mailto URI, so text put into the slots needs
        /// URI escaping, or a space or &amp; in the body would break it.
        /// </summary>
        public static class Support {
            public const string EMAIL_TO = "Mail.support.mail";
            public const string EMAIL_SUBJECT = "Mail.support.subject";

            public static string EMAIL_STRING = "mailto:{0}?subject={1}&body={2}";

            /// <summary>
            /// The body key is declared with three parameters. It is a separate object from
            /// RateUs.EMAIL_BODY, even though both carry the same key.
            /// </summary>
            public static LocalizationKey EMAIL_BODY = new LocalizationKey() { 
                key = "Mail.support.body",
                parameters = 3
            };

        }
        #endregion

        #region --- RateMe
        /// <summary>
        /// Repeats the Support mail keys and template as separate members, so editing one class
        /// leaves the other unchanged. STORE_KEY is one more pipe-separated key to look up.
        /// </summary>
        public static class RateUs {
            public const string EMAIL_TO = "Mail.support.mail";
            public const string EMAIL_SUBJECT = "Mail.support.subject";
            public const string STORE_KEY = "RateUs|StoreLink|Android";

            public static string EMAIL_STRING = "mailto:{0}?subject={1}&body={2}";

            public static LocalizationKey EMAIL_BODY = new LocalizationKey() { 
                key = "Mail.support.body",
                parameters = 3
            };
        }
        #endregion

        #region --- ЛОКАЛЬНЫЕ ПУШИ
        public static class PushNotifications {
            public const int CHESTS_DELTA_SECONDS = 30;

            /// <summary>
            /// Each chest group pairs a count key with header and body keys whose {0} slot takes an
            /// index. For example, string.Format(CHESTS_SLOT_READY_HEADER, 2) gives the key ending
            /// in SlotAction2.
            /// </summary>
            public static string CHESTS_SLOT_COUNT = "PushNotifications|Chests|SlotsCount";
            public static string CHESTS_SLOT_READY_HEADER = "PushNotifications|Chests|SlotAction{0}";
            public static string CHESTS_SLOT_READY_BODY = "PushNotifications|Chests|SlotBody{0}";

            public static string CHESTS_FREE_COUNT = "PushNotifications|Chests|FreeCount";
            public static string CHESTS_FREE_READY_HEADER = "PushNotifications|Chests|FreeAction{0}";
            public static string CHESTS_FREE_READY_BODY = "PushNotifications|Chests|FreeBody{0}";

            public static string CHESTS_WINS_COUNT = "PushNotifications|Chests|WinsCount";
            public static string CHESTS_WINS_READY_HEADER = "PushNotifications|Chests|WinsAction{0}";
            public static string CHESTS_WINS_READY_BODY = "PushNotifications|Chests|WinsBody{0}";
        }
        #endregion

        #region --- ЧАТ
        public static class Chat {
            public const int HISTORY_COUNT = 30;
        }
        #endregion

        #region  --- КАСТОМ ИГРЫ
        public static class CustomGame {
            public const float INVITATION_LIFETIME = 30f;
        }
        #endregion

        #region --- ИГРА

        public static class Gameplay {
            public const long TIME_TO_START = 5000;
            public const int RECHARGE_BUTTON_SHOW_MIN_VALUE = 5;
        }
        #endregion

        #region --- КЛЮЧИ 

        /// <summary>
        /// Mostly string keys, plus the int PROFILE_DEFAULT_TAB_INDEX. Data already filed under one
        /// of these strings is found only while the string stays the same.
        /// </summary>
        public static class Keys {
            public const string ACCESS_ID = "BRINOLIO.Auth.AccessId";
            public const string SECURE_LINK = "BRINOLIO.Auth.SecureLink";

            public const string LEAGUES_SELECTED = "LeaguesComponent.Selected";

            public const string TOPMENU_TAB = "TopMenuScreen.Tab";
            public const string TOPMENU_SUBTAB = "TopMenuScreen.SubTab";

            public const string CAMPAIGN_GROUP = "CampaignTabScreen.Group";
            public const string CAMPAIGN_GROUP_INDEX = "CampaignTabScreen.Group.Index";
            /// <summary>
            /// Both scroll keys take a group id in slot 0. So
            /// string.Format(CAMPAIGN_GROUP_SCROLL_X, 3) gives CampaignTabScreen.Group.3.ScrollX,
            /// and each group keeps its own X and Y.
            /// </summary>
            public const string CAMPAIGN_GROUP_SCROLL_X = "CampaignTabScreen.Group.{0}.ScrollX";
            public const string CAMPAIGN_GROUP_SCROLL_Y = "CampaignTabScreen.Group.{0}.ScrollY";
            public const string CAMPAIGN_LAST_COMPLEXITY_INDEX = "CampaignTabScreen.LastComplexity";

            public const string RELOGIN_MESSAGE = "Common|ReloginMessage";

            public const string STEAM_LAST_TICKET = "Social.Steam.LastTicket";

            public const int PROFILE_DEFAULT_TAB_INDEX = 0;

            public const string LOCAL_PROFILE_BINDATA = "LocalProfile.BinData";
        }
        #endregion

        #region --- ССЫЛКИ

        /// <summary>
        /// Addresses and address templates. GDC needs two values, in slots 0 and 1, and one other
        /// template takes a single value in slot 0. NEWS is a key string rather than an address.
        /// </summary>
        public static class Links {

            public const string GDC = "http://a1.game.example/ext/web/tournament?userid={0}&hash={1}";

            public const string BLOG = "http://game.example/blog/";
            public const string TELEGRAM = "https://web.telegram.org/#/im?p=<TELEGRAM_GROUP_ID>";
            public const string VK = "https://vk.com/example_game";
            public const string FACEBOOK = "https://www.facebook.com/ExampleGamePage/";
            public const string TWEETER = "https://twitter.com/ExampleGame";
            public const string INSTAGRAM = "https://www.instagram.com/examplegamepage/";
            public const string WEIBO = "http://weibo.com/u/1000000000/home?topnav=1&wvr=6";

            public const string WECHAT = "weixin://dl/chat?{0}";

            public const string RECOVER_PASSWORD = "http://game.example/password_reset.html";
            public const string REGISTER = "http://game.example/";

            public const string NEWS = "News|Page";

        }
        #endregion

        #region --- РЕПЛЕИ

        /// <summary>
        /// Both extensions include the leading dot, so they are appended straight to a base name.
        /// </summary>
        public static class ReplaysStorage {
            public const string HEADER_FILE_EXTENSION = ".hdr";
            public const string ACTIONS_FILE_EXTENSION = ".act";
            public const string ZIP_ENTRY_NAME = "mw2data";
        }
        #endregion

        #region --- МАГАЗИН

        public static class Shop {
            public const string ROYAL_PACK_ID = "com.zw.brinolio.a.royal";
            public const string GOOGLEPLAY_API_KEY = @"<GOOGLEPLAY_PUBLIC_KEY>";
        }
        #endregion

        public static class SocialPlatforms {
            public const int STEAM = -1;
            public const int APPLE = -1;
            public const int ANDROID = -1;
            public const int PSN = -1;
            public const int FACEBOOK = -3;
        }

        /// <summary>
        /// A nested class named System. Code inside Config that writes System.Something binds to
        /// this class before the System namespace, so such code needs global::System.
        /// </summary>
        public static class System {
            public const float RESTART_TIMEOUT = 2f;
        }

        public static class Things {
            public const string IMAGE_LOAD_PATH_KEY = "Trophies|Settings|ImagePath";
		}

        public static class ThirdParty {
            public const uint STEAM_APPID = 0;
            public const float STEAM_RELOGIN_TIME = 30;
            public const float STEAM_RELOGIN_TIME_STEP = 5;
            public const float STEAM_RELOGIN_TIME_FAST = 5;

            public const string TELEGRAM_CHAT_ID = "<TELEGRAM_CHAT_ID>";
            public const string TELEGRAM_BOT_CRY_TOKEN = "<TELEGRAM_BOT_CRY_TOKEN>";
            public const string TELEGRAM_BOT_USERSONLINE_TOKEN = "<TELEGRAM_BOT_USERSONLINE_TOKEN>";
        }

        /// <summary>
        /// DEFAULT_AVATAR_INDEX is 1, while the platform avatar indexes are negative: one is -2 and
        /// the rest share -1. AVATARS_SERVER_STORAGE_URL takes one value in slot 0.
        /// </summary>
        public static class User {
            public const int MAX_GOLD = 2000;
            public const int DEFAULT_AVATAR_INDEX = 1;
            public const int STEAM_AVATAR_INDEX = -1;
            public const int FACEBOOK_AVATAR_INDEX = -2;
            public const int PSN_AVATAR_INDEX = -1;
            public const int PLATFORM_AVATAR_INDEX = -1;
            public const string LANGUAGE_DEFAULT_FLAG = "User.Language.Default";

            public const string AVATARS_SERVER_STORAGE_URL = "http://cdn.game.example/avatars/{0}.png";
        }
    }
}
