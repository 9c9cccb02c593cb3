/*
 * Victory screen that shows a star rating for the difficulty just played and a chest for the map
 * group's awards. It then continues through a possible rate-us prompt. While the screen is shown,
 * it listens for the local profile's BinDataChanged event and rebuilds its info on each change.
 * The listener is added in OnShowBegin and removed in OnHideBegin, so it never outlives a showing.
 * Both continue paths end in DoContinueButton, which calls the caller's action.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Functions.RateUs.RateUs;
using BRINOLIO.UI.Mobile.Campaign.Campaign.Components;
using BRINOLIO.UI.Mobile.Campaign.Victory.Components;
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.Mobile.Campaign.Victory
{
    public class VictoryScreen : VictoryScreenBase
    {
        private Components.StarsComponent stars;
        private AwardsButtonComponent chest;
        private ButtonComponent continueButton;

        private Action onContinue;

        public void OnParametersPass(Action onContinue)
        {
            this.onContinue = onContinue;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out stars);
            // The chest and the continue button are looked up by layout tag, and the stars by type
            // alone.
            this.GetLayoutComponent(out chest, LayoutTag.Tag2);
            this.chest.showOnStart = false;
            this.GetLayoutComponent(out continueButton, LayoutTag.Tag3);

            this.continueButton.SetCallback(this.DoContinueButtonWithRateUs);
        }
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // The listener is registered before the first UpdateAll, so profile changes during the
            // show are picked up.
            RegisterEvents();

            UpdateAll();
        }
        public override void OnShowEnd()
        {
            base.OnShowEnd();

            var consoleKeys = this.GetModule<ConsoleKeys>();
            // The console key setup only runs when this screen has a ConsoleKeys module. With an
            // input device, the continue button becomes the vertical selector.
            if (consoleKeys != null)
            {
                consoleKeys.Clear();
                consoleKeys.AddBackButton();
                consoleKeys.AddAction();
                consoleKeys.RegisterInput(() =>
                {
                    consoleKeys.AddSelector(continueButton, ConsoleKeys.Axis.Vertical);
                });
                consoleKeys.RegisterNoInput(() =>
                {
                });
                consoleKeys.ChangeInput();
            }
        }
        public override void OnHideBegin()
        {
            base.OnHideBegin();

            UnregisterEvents();
        }

        public void RegisterEvents()
        {
            ILocalProfile localProfile = SocialUtils.GetActive().GetLocalProfile();
            // The same SetInfo method group is passed to RemoveCallback later. Delegates built
            // from the same method and target compare equal, so removal matches this registration.
            localProfile.AddCallback(CallbackEventType.BinDataChanged, SetInfo);
        }
        public void UnregisterEvents()
        {
            ILocalProfile localProfile = SocialUtils.GetActive().GetLocalProfile();
            localProfile.RemoveCallback(CallbackEventType.BinDataChanged, SetInfo);
        }

        public void UpdateAll()
        {
            this.SetInfo(SocialUtils.GetActive().GetLocalProfile());
        }
        public void SetInfo(IProfile profile)
        {
            // The star count is the last played difficulty as an int, out of the last maximum
            // difficulty as an int.
            var complexityValue = (int)CampaignManager.GetLastComplexity();
            this.stars.SetValue(complexityValue, (int)CampaignManager.GetLastMaxComplexity());
            
            var groupInfo = CampaignManager.GetMapGroupInfo();
            this.chest.SetInfo(profile as ILocalProfile, groupInfo, () =>
            {
            });
            
            // The chest is hidden on tvOS.
            chest.ShowHide((WindowSystem.GetCurrentRuntimePlatform() != RuntimePlatform.tvOS));
        }

        public void DoContinueButtonWithRateUs()
        {
            // This path opens the rate-us flow, then continues once the flow reports its end.
            // onComplete continues directly. CheckRateUs decides which one runs.
            Action action = () =>
            {
                this.FlowFunctionRateUs((routes) =>
                {
                    this.DoContinueButton();
                });
            };
            Action onComplete = () =>
            {
                this.DoContinueButton();
            };
            RateUsManager.CheckRateUs(action, onComplete);
        }
        public void DoContinueButton()
        {
            if (this.onContinue != null)
            {
                this.onContinue();
            }
        }
    }
}
