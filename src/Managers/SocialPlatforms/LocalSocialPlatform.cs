/*
 * Local, offline platform with no external account. Authenticate applies the one-time default
 * language choice and then reports failure through the callback synchronously. Its config differs
 * from the base defaults by allowing a change of player and guest login on failure.
 */
namespace BRINOLIO.Managers.SocialPlatforms
{

    using UnityEngine;
    using UnityEngine.SocialPlatforms;
    using System;

    public class LocalSocialPlatform : BaseSocialPlatform
    {


        /// <summary>
        /// A single instance per platform object, returned by config so that the base flag
        /// properties have a non-null object to read.
        /// </summary>
        private LocalSocialPlatform.PlatformConfig _config = new LocalSocialPlatform.PlatformConfig();

        public override BaseSocialPlatform.PlatformConfigBase config
        {
            get
            {

                return _config;

            }
        }
        // ISocialPlatform

        public override void Authenticate(ILocalUser user, Action<bool> callback)
        {

            // The language setup runs before the callback, and its return value is ignored.
            this.TrySetDefaultLanguage();
            
            callback.Invoke(false);

        }



        // Configuration

        public class PlatformConfig : BaseSocialPlatform.PlatformConfigBase
        {

            public override bool canChangePlayer
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// This value, like required, fallbackToEmailPassword and settingsShowLanguage below,
            /// repeats the base default.
            /// </summary>
            public override bool nameSaveByDefault
            {
                get
                {
                    return false;
                }
            }

            public override bool guestLoginOnFail
            {
                get
                {
                    return true;
                }
            }

            public override bool required
            {
                get
                {
                    return false;
                }
            }

            public override bool fallbackToEmailPassword
            {
                get
                {
                    return true;
                }
            }

            public override bool settingsShowLanguage
            {
                get
                {
                    return true;
                }
            }
            
        }


    }

}
