/*
 * Shows a row of social-network buttons that open external pages, and picks which pair is visible
 * from the current localization language. OnInit binds each button to its open method once.
 * OnShowBegin checks the language again every time the component starts showing, so a language
 * switch takes effect on the next show.
 */
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Menu.MainTab.Components
{
    public class SocialsComponent : WindowComponent
    {
        public ButtonComponent vkButton;
        public ButtonComponent fbButton;
        public ButtonComponent weiboButton;
        public ButtonComponent weChatButton;

        public override void OnInit()
        {
            base.OnInit();

            vkButton.SetCallback(OpenVK);
            fbButton.SetCallback(OpenFB);
            weiboButton.SetCallback(OpenWeibo);
            weChatButton.SetCallback(OpenWeChat);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // The language is read on each show rather than at init, so the visible pair follows
            // whichever language is active at that moment.
            var lang = LocalizationSystem.GetCurrentLanguage();
            switch (lang)
            {
                // Any of the three Chinese language values shows the WeChat and Weibo pair and
                // hides the VK and Facebook pair. Every other language takes the default branch
                // and gets the opposite pair.
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    {
                        weChatButton.Show();
                        weiboButton.Show();
                        vkButton.Hide();
                        fbButton.Hide();
                        break;
                    }

                default:
                    {
                        weChatButton.Hide();
                        weiboButton.Hide();
                        vkButton.Show();
                        fbButton.Show();
                        break;
                    }
            }
        }

        public void OpenWeChat()
        {
            // The suffix after the scheme comes from the localization table, so the opened link
            // depends on the current language.
            Application.OpenURL("weixin://dl/chat?" + LocalizationSystem.Get("WeChat|Caption"));
        }

        public void OpenWeibo()
        {
            Application.OpenURL("http://weibo.com/u/0000000000/home?topnav=1&wvr=6");
        }

        public void OpenVK()
        {
            Application.OpenURL("https://vk.com/example_page");
        }

        public void OpenFB()
        {
            Application.OpenURL("https://www.facebook.com/ExamplePage/");
        }
    }
}
