/*
 * Static helpers over Unity's active Social platform, read as this game's IPlatform: they fetch
 * the platform, its device id and its offline flag, and they turn a user state into localized
 * text.
 */
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers
{
    public class SocialUtils
    {
        public static IPlatform GetActive()
        {
            // The as cast gives null when the active platform is not an IPlatform.
            return Social.Active as IPlatform;
        }

        public static string GetDeviceID()
        {
            return GetActive().GetDeviceID();
        }

        public static bool IsOfflineMode()
        {
            var platform = Social.Active as IPlatform;
            return platform.offlineMode;
        }

        public static string GetStateText(IProfile profile)
        {
            return GetStateText((byte)profile.state);
        }

        public static string GetStateText(byte state)
        {
            // Builds the key from the UserState name the byte maps to; a byte with no named member
            // formats as its number.
            return LocalizationSystem.Get(new LocalizationKey(string.Format("Common|State|{0}", (UserState)state)));
        }
    }
}
