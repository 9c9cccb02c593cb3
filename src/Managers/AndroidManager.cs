/*
 * Android auth manager: it installs a ready AndroidSocialPlatform as Unity's active Social
 * platform, pointing the platform back at this manager, and then runs the base AuthManager
 * initialization, which marks the manager initialized.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using BRINOLIO.Managers.SocialPlatforms;
using System;

namespace BRINOLIO.Managers
{
    public class AndroidManager : AuthManager<AndroidManager>
    {
        public AndroidManager()
        {
        }

        public override IEnumerator Initialize(Action callback)
        {
            var platform = new AndroidSocialPlatform { mono = this };
            platform.SetReady(true);
            Social.Active = platform;
            return (base.Initialize(callback));
        }
    }
}
