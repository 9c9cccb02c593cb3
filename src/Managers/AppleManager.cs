/*
 * Apple auth manager: it installs a ready AppleSocialPlatform as Unity's active Social platform
 * and registers a replay storage of the Steam type with no storage object. It then runs the base
 * AuthManager initialization, which marks the manager initialized.
 */
using BRINOLIO.ServerApi;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using BRINOLIO.Managers.SocialPlatforms;
using System;
using UnityEngine.UI.Windows;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.Managers.Replays;

namespace BRINOLIO.Managers
{
    public class NotificationNoJoystick : NotificationText
    {
    }
    
    public class AppleManager : AuthManager<AppleManager>
    {
        private NotificationNoJoystick notification;

        public AppleManager()
        {

        }

        public override IEnumerator Initialize(Action callback)
        {
            var platform = new AppleSocialPlatform { mono = this };
            platform.SetReady(true);
            Social.Active = platform;
            ReplaysManager.RegisterStorage(ReplayStorageBase.StorageType.Steam, null);
            return (base.Initialize(callback));
        }
    }
}
