/*
 * Shows a campaign map's details (title and mode, preview image, hero grid and difficulty chooser)
 * and hands the player's choices to a start callback. OnParametersPass must run before the screen
 * is shown, because OnShowBegin builds the view from the stored map. The hero grid and the
 * difficulty chooser report selections through DoChangeHero and DoChangeComplexity, which write
 * the heroId and complexity fields. DoBattle reads those fields when the go button is pressed. The
 * chosen difficulty index is saved in PlayerPrefs and read back by SetInfo on the next showing.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Managers;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo.Components;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo
{
    public class CampaignMapInfoScreen : CampaignMapInfoScreenBase
    {
        private ModeComponent modeComponent;
        public ComplexityChooserComponent complexityComponent;
        private ImageComponent mapPreview;
        private HeroesGridComponent heroesGrid;
        public ButtonComponent goButton;

        private AIComplexity complexity;
        private int heroId;

        private MapBaseInfo mapInfo;
        private Action<AIComplexity, int, int> onStart;

        public void OnParametersPass(MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart)
        {
            this.mapInfo = mapInfo;
            this.onStart = onStart;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out modeComponent);
            this.GetLayoutComponent(out complexityComponent);
            this.GetLayoutComponent(out mapPreview);
            this.GetLayoutComponent(out heroesGrid);

            // The go button is looked up by layout tag, while the other components are looked up
            // by type alone.
            this.GetLayoutComponent(out goButton, LayoutTag.Tag6);
        }
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            SetInfo(mapInfo);
        }
        public override void OnShowEnd()
        {
            base.OnShowEnd();

            // The console key setup only runs when this screen has a ConsoleKeys module. With an
            // input device, the go button becomes the vertical selector.
            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null)
            {
                consoleKeys.Clear();
                consoleKeys.AddBackButton();
                consoleKeys.AddAction();
                consoleKeys.RegisterInput(() =>
                {
                    consoleKeys.AddSelector(goButton, ConsoleKeys.Axis.Vertical);
                });
                consoleKeys.RegisterNoInput(() =>
                {
                });
                consoleKeys.ChangeInput();
            }
        }

        public void SetInfo(MapBaseInfo mapInfo)
        {
            modeComponent.SetInfo(mapInfo);
            modeComponent.SetCallback(events.backButtonBehaviour.Call);

            mapPreview.SetImage(mapInfo.preferences.preview);

            // heroes
            {
                HeroesManager.HeroItem[] lockHeroArray;
                // lockHeroArray receives the heroes that are listed but locked. These get locked
                // in the grid below and are never picked as the starting selection.
                var heroItems = CampaignManager.GetHeroes(this.mapInfo, out lockHeroArray);

                heroesGrid.Init(heroItems, this.DoChangeHero, HeroesGridComponent.GenerateType.WithoutLocks);
                heroesGrid.LockHeroes(lockHeroArray);

                // heroItems must hold at least one entry, because First throws
                // InvalidOperationException on an empty array.
                var defaultHero = heroItems.First().info;

                var selectedHero = CampaignManager.GetLastCampaignHeroInfo();
                Debug.Log("SelectedHero: " + selectedHero);
                // The stored hero is replaced by the first hero in three cases: nothing is stored,
                // the stored hero is not offered on this map, or the stored hero is locked.
                if (selectedHero == null || !heroItems.Any(x => x.info.clientId == selectedHero.clientId) || lockHeroArray.Any(x => x.info.clientId == selectedHero.clientId))
                {
                    selectedHero = defaultHero;
                }

                // heroId only changes when the grid calls DoChangeHero, which was registered as
                // its callback in Init.
                heroesGrid.OnClick(selectedHero, true);
            }
            // The hero grid is hidden when every hero in it is locked.
            heroesGrid.ShowHide(!heroesGrid.IsAllLocked());

            // complexity
            {
                // lastMapId holds the saved difficulty index, not a map id. It defaults to 0 when
                // nothing was saved.
                var lastMapId = PlayerPrefs.GetInt("CampaignTabScreen.LastComplexity", 0);

                complexityComponent.Init(DoChangeComplexity, this.mapInfo.campaign.availableComplexity);
                // If the saved index is not available on this map, Select falls back to the first
                // available difficulty.
                complexityComponent.Select(lastMapId);
                // The chooser is hidden when only Easy or nothing is available, since there is no
                // choice to make.
                complexityComponent.ShowHide(this.mapInfo.campaign.availableComplexity != AIComplexitySupport.Easy && this.mapInfo.campaign.availableComplexity != AIComplexitySupport.None);
            }

            goButton.SetCallback(this.DoBattle);
        }
        public void DoChangeHero(HeroInfo heroInfo)
        {
            heroId = heroInfo.clientId;
        }
        public void DoChangeComplexity(int index)
        {
            // Index 0 to 3 maps to Easy, Normal, Hard and Expert in the order of the chooser's
            // items. Any other index leaves complexity unchanged but is still saved.
            switch (index)
            {
                case 0: complexity = AIComplexity.Easy; break;
                case 1: complexity = AIComplexity.Normal; break;
                case 2: complexity = AIComplexity.Hard; break;
                case 3: complexity = AIComplexity.Expert; break;
            }

            PlayerPrefs.SetInt("CampaignTabScreen.LastComplexity", index);
        }
        public void DoBattle()
        {
            // onStart is cleared after one call, so repeated presses do nothing until parameters
            // are passed again.
            if (this.onStart != null)
            {
                this.onStart(this.complexity, this.heroId, 5);
                this.onStart = null;

                this.mapInfo = null;

                Hide();
            }
        }
    }
}
