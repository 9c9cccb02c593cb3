/*
 * Runs the main menu tab, switching between its content and a no-connection panel according to
 * offline mode. On desktop it also wires social buttons, a banner and an embedded news web view.
 * OnInit looks up layout elements by tag, with a different set when mobile is true. OnShowBegin
 * applies the current offline state and sets up console key hints, and IOfflineModeChanged events
 * apply that state again. The web view loads a localized news page once Steam authentication has
 * initialized, and reloads it when the language changes.
 */
using BRINOLIO.UI.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.MainTab
{
    using Managers;
    using Managers.SocialPlatforms;

    public class MainTabScreen : MainTabScreenBase
    {
        public LocalizationKey keyOnline;
        public LocalizationKey keyBannerLink;

        private SteamWebViewComponent webView;
        private WindowLayoutElement webViewContainer;

        private ButtonComponent vkButton;
        private ButtonComponent facebookButton;
        private ButtonComponent tweeterButton;
        private ButtonComponent instagramButton;
        private ButtonComponent bannerButton;
        private BRINOLIO.Menu.MainTab.Components.NewsComponent newsComponent;

        private WindowLayoutElement contentContainer;
        private WindowLayoutElement noConnectionContainer;

        /// <summary>
        /// Set in the inspector; it decides which layout elements OnInit looks up, and a mobile
        /// screen never shows the no-connection panel.
        /// </summary>
        public bool mobile = false;

        public override void OnInit()
        {
            base.OnInit();

            // Both containers are looked up in either mode, because OnOfflineModeChanged uses them
            // without a null check.
            this.contentContainer = this.GetLayoutContainer(LayoutTag.Tag4);
            this.noConnectionContainer = this.GetLayoutContainer(LayoutTag.Tag3);
            if (this.mobile == true)
            {
                // Mobile only gets the news component; the buttons, the web view and its container
                // stay null.
                this.GetLayoutComponent(out this.newsComponent, LayoutTag.None);
            }
            else
            {
                this.GetLayoutComponent(out this.vkButton, LayoutTag.Tag10);
                this.GetLayoutComponent(out this.facebookButton, LayoutTag.Tag11);
                this.GetLayoutComponent(out this.tweeterButton, LayoutTag.Tag12);
                this.GetLayoutComponent(out this.instagramButton, LayoutTag.Tag13);
                this.GetLayoutComponent(out this.bannerButton, LayoutTag.Tag19);

                this.GetLayoutComponent(out this.webView, LayoutTag.None);

                this.vkButton.SetCallback(() => OpenUrl("https://vk.com/example_page"));
                this.facebookButton.SetCallback(() => OpenUrl("https://www.facebook.com/ExamplePage/"));
                this.tweeterButton.SetCallback(() => OpenUrl("https://twitter.com/ExamplePage"));
                this.instagramButton.SetCallback(() => OpenUrl("https://www.instagram.com/examplepage/"));
                // The banner target is read from localization at click time, so it follows the
                // current language.
                this.bannerButton.SetCallback(() => OpenUrl(LocalizationSystem.Get(this.keyBannerLink)));

                this.webViewContainer = this.GetLayoutContainer(LayoutTag.Tag17);
            }
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // Applies the current offline state on every show, not only when an event arrives.
            this.OnOfflineModeChanged(SocialUtils.IsOfflineMode());
            
            // Console key hints are rebuilt from the defaults on each show, with the Y key hidden.
            var consoleModule = this.GetModule<ConsoleKeys>();
            if (consoleModule != null)
            {
                consoleModule.Clear();
                consoleModule.AddDefaults();
                consoleModule.Hide(BRINOLIO.Managers.Input.Manager.InputKey.Y);
                // The web view container exists only off mobile; the selector goes to the web view
                // when it is visible, otherwise to the banner.
                if (this.webViewContainer != null)
                {
                    if (this.webViewContainer.IsVisible() == true)
                    {
                        consoleModule.AddSelector(this.webView, ConsoleKeys.Axis.Both);
                    }
                    else
                    {
                        consoleModule.AddSelector(this.bannerButton, ConsoleKeys.Axis.Both);
                    }
                }
            }
            
            if (this.mobile == true)
            {
                // On mobile the news component is initialized again on every show.
                this.newsComponent.Init();
            }
        }

        public override void OnManualEvent<T>(T data)
        {
            base.OnManualEvent(data);

            // Only IOfflineModeChanged events switch the panels; other events go only to the base.
            if (data is IOfflineModeChanged)
            {
                this.OnOfflineModeChanged((data as IOfflineModeChanged).offlineMode);
            }
        }

        public void OnOfflineModeChanged(bool offlineMode)
        {
            if (this.mobile == true)
            {
                // Mobile always counts as online, so it never shows the no-connection panel.
                offlineMode = false;
            }
            if (offlineMode == true)
            {
                this.contentContainer.Hide(AppearanceParameters.Default().ReplaceForced(true));
                this.noConnectionContainer.Show(AppearanceParameters.Default().ReplaceForced(true));
            }
            else
            {
                this.contentContainer.Show(AppearanceParameters.Default().ReplaceForced(true));
                this.noConnectionContainer.Hide(AppearanceParameters.Default().ReplaceForced(true));

                if (this.webViewContainer != null)
                {
                    // The web view container is shown only once Steam authentication has
                    // initialized; otherwise it is hidden.
                    var canShow = AuthManager<SteamManager>.initialized == true;
                    this.webViewContainer.ShowHide(canShow);
                    if (canShow == true)
                    {
                        // The page is requested from the Init callback, so loading starts only
                        // after the web view's initialization completes.
                        this.webView.Init(() =>
                        {
                            this.webView.LoadURL(LocalizationSystem.Get("News|Page"));
                        });
                    }
                }
            }
        }

        public override void OnLocalizationChanged()
        {
            base.OnLocalizationChanged();

            // Reloads only a visible web view; on mobile webView is null and nothing happens.
            if (this.webView != null && this.webView.IsVisible() == true)
            {
                this.webView.LoadURL(LocalizationSystem.Get("News|Page"));
            }
        }

        /// <summary>
        /// Hands the address to the platform's default handler.
        /// </summary>
        public void OpenUrl(string url)
        {
            UnityEngine.Application.OpenURL(url);
        }
    }
}

namespace BRINOLIO.UI.Menu.MainTab
{
    /// <summary>
    /// Empty base between the main tab screen and MenuContainer.
    /// </summary>
    public class MainTabScreenBase : MenuContainer
    {
    }
}
