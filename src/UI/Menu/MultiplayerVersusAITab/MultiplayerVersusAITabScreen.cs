/*
 * Hero selection tab for matches against AI. The grid's selection callback stores the chosen hero
 * on the local profile. It then shows either a go button or a buy caption, depending on whether
 * that hero can be played. When the console keys module exists, its start key gets the matching
 * action. Buying reruns the selection handler, and fighting builds local-match parameters with the
 * profile's hero before entering the waiting flow.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.Events;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager;
using BRINOLIO.UI.Menu.Components;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Menu.MultiplayerVersusAITab
{
    public class MultiplayerVersusAITabScreen : MultiplayerVersusAITabScreenBase
    {
        public LocalizationKey keyNeedGold;

        private HeroesGridComponent grid;
        private HeroInfoComponent hero;
        private GoButtonComponent goButton;
        private ButtonComponent lockedCaption;

        public override void OnInit()
        {
        	base.OnInit();

            this.GetLayoutComponent<HeroesGridComponent>(out this.grid, LayoutTag.None);
            this.GetLayoutComponent<HeroInfoComponent>(out this.hero, LayoutTag.None);
            // Tag5 and Tag6 pick out the go button and the locked caption among the layout
            // components.
            this.GetLayoutComponent<GoButtonComponent>(out this.goButton, LayoutTag.Tag5);
            this.GetLayoutComponent<ButtonComponent>(out this.lockedCaption, LayoutTag.Tag6);

            goButton.SetCallback(GoFight);

            this.grid.Init(HeroesManager.GetItems(), this.OnHeroChanged, HeroesGridComponent.GenerateType.None);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // Console bindings are rebuilt on every show; the module may be absent, so each use
            // checks for null.
            var input = this.GetModule<ConsoleKeys>();
            if (input != null)
            {
                input.Clear(true);
                input.AddDefaults();
            }

            var profile = SocialUtils.GetActive().GetLocalProfile();

            // Forces selection of the profile's saved hero; the selector is attached afterwards so
            // that it targets that slot.
            this.grid.OnClick(profile.GetHeroInfo(), forced: true);

            if (input != null)
            {
                input.AddSelector(this.grid.GetSelectedSlot().linker, ConsoleKeys.Axis.Horizontal);
            }
        }

        private void OnFilterChanged(RaceInfo.Race mask)
        {
            this.grid.ApplyFilter(mask);
        }

        private void OnHeroChanged(HeroInfo heroInfo)
        {
            // The choice is saved on the profile before the play check below reads the hero item.
            SocialUtils.GetActive().GetLocalProfileForEdit().SetHeroClientId(heroInfo.clientId);
            WindowSystem.SendManualEvent(heroInfo.race, false);

            this.hero.SetInfo(heroInfo, forced: false);

            var profile = SocialUtils.GetActive().GetLocalProfile();
            var can = profile.GetHeroItem(heroInfo).CanPlay();

            // Exactly one of the two shows: the go button when the hero can be played, otherwise
            // the caption with the hero's cost, which buys on click.
            this.goButton.ShowHide(can);
            this.goButton.SetGoButtonState(can);

            this.lockedCaption.ShowHide(!can);
            this.lockedCaption.SetText(keyNeedGold, heroInfo.cost.Get());
            this.lockedCaption.SetCallback(() => { BuyHero(heroInfo); });

            var input = this.GetModule<ConsoleKeys>();
            if (input != null)
            {
                if (can == true)
                {
                    // With console input the start key takes over, fighting or buying, and the go
                    // button is hidden either way.
                    input.SetStartDefault((side) => { this.GoFight(); });
                }
                else
                {
                    input.SetStartBuy((side) => { this.BuyHero(heroInfo); });
                }

                this.goButton.Hide();
            }
        }

        private void BuyHero(HeroInfo heroInfo)
        {
            var profile = SocialUtils.GetActive().GetLocalProfile();
            profile.BuyHero(heroInfo, onSuccess: () =>
            {
                // After a successful purchase the list and this handler rerun so the button and
                // caption reflect it; a failure does nothing here.
                grid.UpdateList();
                this.OnHeroChanged(heroInfo);
            }, onFail: null);
        }

        public void GoFight()
        {
            var parameters = new Parameters().FillForLocalMatch();
            var profile = SocialUtils.GetActive().GetLocalProfile();
            parameters.heroClientId = profile.heroClientId;

            // Checked again because both the go button and the console start key reach here;
            // nothing happens when the hero can't be played.
            var can = profile.GetHeroItem().CanPlay();
            if (can == true)
            {
                this.FlowWaiting(parameters);
            }
        }
    }
}
