/*
 * Sets up the tvOS policy screen's console keys when it initializes. After base initialization, if
 * the window has a ConsoleKeys module, its keys are cleared and a back button is added.
 */
using BRINOLIO.UI.TvOS;
using BRINOLIO.Managers;
using BRINOLIO.Database;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.CloudCore.Cloud;
using UnityEngine.UI.Windows.Plugins.CloudCore.Utilities;
using UnityEngine.UI.Windows.Plugins.FirebaseCore;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.TvOS.Policy {
    public class PolicyScreen : BRINOLIO.UI.TvOS.Policy.PolicyScreenBase {

        public override void OnInit() {

            base.OnInit();

            var consoleKeys = this.GetModule<UnityEngine.UI.Windows.Modules.ConsoleKeys>();
            // Windows without a ConsoleKeys module skip the key setup, so a null module is not
            // treated as an error.
            if (consoleKeys != null) {

                // Existing keys are cleared before the back button is added, passing null as its
                // argument.
                consoleKeys.Clear(true);
                consoleKeys.AddBackButton(null);

            }

        }

    }
    
    public class PolicyScreenBase : TvOSContainer {
        

    }

}
