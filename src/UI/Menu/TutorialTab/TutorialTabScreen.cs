/*
 * Tutorial tab screen that finds its ListComponent at init, shows that list's loading indicator
 * while the screen's show transition runs, then hides it and sets up the console key hints.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Transitions;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Input;
using UnityEngine.UI.Windows.Components.Types;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Database;
using BRINOLIO.Menu.TutorialTab.Components;
using UnityEngine.UI.Windows.Plugins.InputRouter;


namespace BRINOLIO.UI.Menu.TutorialTab {
    public class TutorialTabScreen : TutorialTabScreenBase {
        public TutorialTabScreen() {
        }

        private BRINOLIO.Menu.TutorialTab.Components.ListComponent view;
        public override void OnInit() {
            base.OnInit();
            // OnShowBegin and OnShowEnd dereference view, so this lookup must run before the
            // screen is shown.
            this.GetLayoutComponent<BRINOLIO.Menu.TutorialTab.Components.ListComponent>(out view);
        }

        public override void OnShowBegin() {
            view.loading.SetActive(true);
            base.OnShowBegin();
        }

        public override void OnShowEnd() {
            view.loading.SetActive(false);
            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                // Hints are rebuilt from scratch, defaults first, then Y is hidden and vertical
                // selection starts at the first list item.
                consoleKeys.Clear(true);
                consoleKeys.AddDefaults();
                consoleKeys.Hide(BRINOLIO.Managers.Input.Manager.InputKey.Y);
                consoleKeys.AddSelector(this.view.GetItem(0, true), ConsoleKeys.Axis.Vertical);
            }
            base.OnShowEnd();
        }

        /// <summary>
        /// Matches the Action&lt;MapBaseInfo, int&gt; shape that ListComponent.SetData passes to
        /// each cell.
        /// </summary>
        public void Play(MapBaseInfo mapInfo, int index) {
        }
    }
    
}
