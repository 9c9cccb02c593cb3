/*
 * Flow return helpers for the end player screen. Each one reports this screen's function result to
 * the window system: directly, together with a hide call that does not wait, or only once hiding
 * has completed. The reusable flag is passed through unchanged and defaults to false.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.WindowSystemBackend;
using UnityEngine.UI.Windows.Plugins.Localization;
using ME;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers;
using BRINOLIO.Database.Managers;

namespace BRINOLIO.UI.Gameplay.TheEndGame.TheEndPlayer {
    public class TheEndPlayerScreenBase : TheEndGameContainer {

        public void FlowFunctionReturn(bool reusable = false) {

            WindowSystem.CallFunction(this, reusable);
        }

        public void FlowHideFunctionReturn(bool reusable = false) {
            
            this.Hide();
            WindowSystem.CallFunction(this, reusable);
        }

        public void FlowWaitHideFunctionReturn(bool reusable = false) {

            this.Hide(() => { WindowSystem.CallFunction(this, reusable); });
        }
    }

}
