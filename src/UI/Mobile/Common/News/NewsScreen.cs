/*
 * Shows the news list. OnInit wires the back button to the shared back behaviour and finds the
 * news component; each time the screen starts showing, it initializes that component and marks the
 * news as read through NewsManager.
 */
using BRINOLIO.Managers;
using BRINOLIO.Menu.MainTab.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Common.News {
    public class NewsScreen : NewsScreenBase {
        #region components
        private ButtonComponent backButton;
        private NewsComponent newsComponent;
        #endregion

        #region base calls
        public override void OnInit() {
            base.OnInit();
            this.GetLayoutComponent(out this.backButton, LayoutTag.DEFAULT);
            this.backButton.SetCallback(events.backButtonBehaviour.Call);
            this.GetLayoutComponent(out this.newsComponent, LayoutTag.DEFAULT);
        }

        public override void OnShowBegin() {
            base.OnShowBegin();
            newsComponent.Init();
            NewsManager.SetRead();
        }
        #endregion
    }

    public class NewsScreenBase : CommonContainer { }
}
