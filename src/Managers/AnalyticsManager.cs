/*
 * Starts the analytics service once the game is online. It does so at late initialization if not
 * offline, or otherwise after OfflineManager reports leaving offline mode. It then sets the
 * current user's id2 to the device ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers
{

    public class AnalyticsManager : BaseManager<AnalyticsManager>
    {

        public override LocalizationKey GetCaption()
        {
            return new LocalizationKey(string.Format("Managers|{0}", this.GetType().Name));
        }

        public override IEnumerator InitializeLate(System.Action callback)
        {

            if (SocialUtils.IsOfflineMode() == false)
            {
                yield return StartCoroutine(this.OfflineModeChanged_YIELD(SocialUtils.IsOfflineMode()));
            } else
            {
                // Removing before adding keeps a repeated InitializeLate from subscribing the
                // handler twice.
                OfflineManager.onModeChanged -= this.OnOfflineModeChanged;
                OfflineManager.onModeChanged += this.OnOfflineModeChanged;
            }

            yield return base.InitializeLate(callback);

        }
        
        private void OnOfflineModeChanged(bool offlineMode)
        {
            // Only a switch to online starts analytics; switching to offline does nothing.
            if (offlineMode == false) this.StartCoroutine(this.OfflineModeChanged_YIELD(offlineMode));
        }

        private IEnumerator OfflineModeChanged_YIELD(bool offlineMode)
        {

            yield return StartCoroutine(UnityEngine.UI.Windows.Plugins.Services.ServiceManager<UnityEngine.UI.Windows.Plugins.Analytics.Analytics>.Initialize());

            // id2 is set only after the analytics service initialization coroutine has finished.
            var user = UnityEngine.UI.Windows.UserInfo.User.instance;
            user.id2 = SocialUtils.GetDeviceID();

        }

    }

}
