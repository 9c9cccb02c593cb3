/*
 * Picks a LocalizationInfo entry from the database, preferring a platform-specific one over a
 * general one. It copies that entry's url into the loaded LocalizationSettings asset, then starts
 * the localization service. Base late initialization runs only after LocalizationSystem reports
 * ready.
 */
using System.Collections;
using System.Collections.Generic;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers
{

    using UnityEngine;

    public class LocalizationManager : BaseManager<LocalizationManager>
    {

        private LocalizationInfo info;

        private LocalizationSettings targetSettings;
        
        public override LocalizationKey GetCaption()
        {
            return new LocalizationKey(string.Format("Managers|{0}", this.GetType().Name));
        }

        public override IEnumerator InitializeLate(System.Action callback)
        {

            // The first pass accepts only entries whose filter is not run-on-any-target, is valid,
            // and has symbolsDefined set.
            this.info = DatabaseManager.GetFilteredFirst<LocalizationInfo>((x) => x.filter.GetRunOnAnyTarget() == false && x.filter.IsValid() == true && x.symbolsDefined == true);
            if (this.info == null)
            {

                // The fallback accepts an entry that either runs on any target or has a valid
                // filter, still requiring symbolsDefined.
                this.info = DatabaseManager.GetFilteredFirst<LocalizationInfo>((x) => (x.filter.GetRunOnAnyTarget() == true || x.filter.IsValid() == true) && x.symbolsDefined == true);
            }

            if (this.info == null)
            {

                // With no match, every entry's name, filter validity and symbolsDefined flag is
                // logged with the entry as context. The settings asset then keeps its existing
                // url.
                Debug.LogWarning("LocalizationManager error:");

                var result = DatabaseManager.GetFiltered<LocalizationInfo>(null);
                foreach (var item in result) Debug.Log(string.Format("{0}, {1}, {2}", item.name, item.filter.IsValid(), item.symbolsDefined), item);

            }

            this.targetSettings = Resources.Load<LocalizationSettings>("BRINOLIO.Modules/Localization/LocalizationSettings");
            // Uses the selected entry's url when one was found above.
            if (this.info != null) this.targetSettings.url = this.info.url;

            // The url must be assigned before this call so the service starts with the selected
            // entry's value.
            UnityEngine.UI.Windows.Plugins.Services.ServiceManager<UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem>.InitializeAsync(null);
            while (UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.IsReady() == false) yield return 0;

            yield return base.InitializeLate(callback);

        }
        
    }

}
