/*
 * Shows the first news item from NewsManager each time the screen appears and then marks news as
 * read; the back button defers to the container's shared back behaviour.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.NewNews
{
    using BRINOLIO.Menu.MainTab.Components;

    public class NewNewsScreen : BRINOLIO.UI.Mobile.NewNews.NewNewsScreenBase
    {
        private NewsItemComponent newsItem;

        private UI_WC.ButtonComponent backButton;

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out this.backButton);
            this.backButton.SetCallback(() => events.backButtonBehaviour.Call());
            // LayoutComponents
            this.GetLayoutComponent(out this.newsItem);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            var info = BRINOLIO.Managers.NewsManager.GetFirst();
            this.newsItem.SetInfo(info);
            // SetRead runs on every show, after the item has been handed to the view.
            BRINOLIO.Managers.NewsManager.SetRead();
        }
    }
}
