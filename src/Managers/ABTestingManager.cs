/*
 * Late initialization waits for the AB testing service to finish its coroutine initialization,
 * then runs the base late initialization with the callback.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI.Windows.Plugins;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers
{

    public class ABTestingManager : BaseManager<ABTestingManager>
    {

        public override LocalizationKey GetCaption()
        {
            // The caption key is built from the runtime type name, e.g.
            // "Managers|ABTestingManager".
            return new LocalizationKey(string.Format("Managers|{0}", this.GetType().Name));
        }

        public override IEnumerator InitializeLate(System.Action callback)
        {

            yield return StartCoroutine(UnityEngine.UI.Windows.Plugins.Services.ServiceManager<UnityEngine.UI.Windows.Plugins.ABTesting.ABTesting>.Initialize());

            yield return base.InitializeLate(callback);

        }

    }

}
