/*
 * Android social platform: its config allows guest login on failure, shows the language setting
 * and leaves game sessions and player changes off. The platform id is copied from the Android id,
 * and authentication applies the default language and then reports failure at once, with no
 * platform sign-in.
 */
using System;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

using BRINOLIO.ServerApi;
using BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.Managers.SocialPlatforms
{
    public class AndroidSocialPlatform : BaseSocialPlatform
    {
        public class PlatformConfig : BaseSocialPlatform.PlatformConfigBase
        {
            public override bool canChangePlayer { get { return false; } }
            public override bool nameSaveByDefault { get { return false; } }
            public override bool nameSaveByDefaultSilent { get { return false; } }
            public override bool guestLoginOnFail { get { return true; } }
            public override bool required { get { return false; } }
            public override bool fallbackToEmailPassword { get { return false; } }
            public override bool gameSessionSupported { get { return false; } }
            public override float authTimeout { get { return 10f; } }
            public override bool settingsShowLanguage { get { return true; } }
        }

        private PlatformConfig _config = new PlatformConfig();

        public override BaseSocialPlatform.PlatformConfigBase config { get { return _config; } }

        public override int platformIndex { get { return -1; } }

        public override void SetupPlatformId(UserInfoSocialBaseTO data)
        {
            // Android devices are identified by their androidId, which becomes the platform id.
            data.platformId = data.androidId;
        }

        /// <summary>
        /// The callback is invoked synchronously with false every time.
        /// </summary>
        public override void Authenticate(ILocalUser user, Action<bool> callback)
        {
            TrySetDefaultLanguage();
            callback(false);
        }
    }
}
