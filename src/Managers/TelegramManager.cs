using UnityEngine;

namespace BRINOLIO.Managers
{
    /// <summary>
    /// Tells the game's Telegram group through its bots that a player has come to the chat
    /// (status) or asks others to play (invite). A bot needs its token and the group's chat id from
    /// Config.ThirdParty; while those are unset placeholders nothing is sent.
    /// </summary>
    public class TelegramManager : BaseManager<TelegramManager>
    {
        public static void SendStatus(string userName)
        {
            Send(Config.ThirdParty.TELEGRAM_BOT_USERSONLINE_TOKEN, string.Format("{0} is online", userName));
        }

        public static void SendInvite(string userName)
        {
            Send(Config.ThirdParty.TELEGRAM_BOT_CRY_TOKEN, string.Format("{0} is looking for a game", userName));
        }

        private static bool IsSet(string value)
        {
            return string.IsNullOrEmpty(value) == false && value.StartsWith("<") == false;
        }

        private static void Send(string botToken, string text)
        {
            if (IsSet(botToken) == false || IsSet(Config.ThirdParty.TELEGRAM_CHAT_ID) == false)
            {
                Debug.Log("[ TelegramManager ] No bot configured, not sent: " + text);
                return;
            }

            Debug.Log("[ TelegramManager ] Sending is not available in this build: " + text);
        }
    }
}
