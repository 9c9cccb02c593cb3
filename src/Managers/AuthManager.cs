/*
 * Shared base for the per-platform auth managers. Initialize flags the singleton instance as
 * initialized, and the static initialized property reads that flag, giving false while no instance
 * is registered. Authentication and logged-on checks go through Unity's Social.Active, each
 * LateUpdate pumps the active platform's Update, and regaining application focus asks that
 * platform to check its sessions.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BRINOLIO.Managers
{
    public abstract class AuthManager<T> : BaseManager<T> where T : IManager
    {
        private bool _initialized;

        protected AuthManager()
        {
        }

        public static bool initialized
        {
            get
            {
                if (!IsRegistered())
                {
                    return false;
                }
                return (instance as AuthManager<T>)._initialized;
            }
        }

        public override IEnumerator Initialize(Action callback)
        {
            SetInitialized();
            return(base.Initialize(callback));
        }

        /// <summary>
        /// A null onResponse is allowed; the platform result is then dropped.
        /// </summary>
        public virtual void Authenticate(Action<bool> onResponse)
        {
            Social.Active.Authenticate(Social.Active.localUser, (result) =>
            {
                if (onResponse != null)
                {
                    onResponse(result);
                }
            });
        }

        /// <summary>
        /// Unlike the initialized getter, this makes no registration check, so an instance must
        /// already exist.
        /// </summary>
        public static void SetInitialized()
        {
            (instance as AuthManager<T>)._initialized = true;
        }

        public static bool IsLoggedOn()
        {
            return Social.localUser.authenticated;
        }

        public void LateUpdate()
        {
            var platform = SocialUtils.GetActive();
            if (platform != null)
            {
                platform.Update();
            }
        }

        /// <summary>
        /// Only gaining focus triggers the session check; losing focus does nothing.
        /// </summary>
        public void OnApplicationFocus(bool state)
        {
            if (state)
            {
                var platform = SocialUtils.GetActive();
                if (platform != null)
                {
                    platform.CheckSessions(null);
                }
            }
        }
    }
}
