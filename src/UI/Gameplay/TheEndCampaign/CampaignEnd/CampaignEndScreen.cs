/*
 * Campaign end-of-mission screen. It takes battle results, or builds them from a history item,
 * shows a victory or defeat layout, and records the pressed button in result before returning its
 * flow function. OnInit looks up containers and components by layout tag once. OnShowBegin resets
 * result and sets everything up from results, so a parameters pass has to come before showing. The
 * map and next buttons may first open a rate-us window, and only do so while the stored flag for
 * that mission and config version is still zero.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers;
using static BRINOLIO.Gameplay.Battle;
using static BRINOLIO.ServerApi.HistoryListTO;
using GameData = UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd {
    public class CampaignEndScreen : CampaignEndScreenBase, IConsoleSelector {

        public LocalizationKey victory;
        public LocalizationKey defeat;

        public ResourceAuto resVictory;
        public ResourceAuto resDefeat;

        /// <summary>
        /// Holds the choice of the button that returned the flow function; it is reset to None at
        /// each show.
        /// </summary>
        public Result result;

        private WindowLayoutElement buttonMapContainer;
        private WindowLayoutElement buttonRestartContainer;
        private WindowLayoutElement buttonNextContainer;

        private WindowLayoutElement victoryContainer;

        private TextComponent header;
        private ImageComponent back;

        private ListComponent stars;
        private ButtonComponent mapButton;
        private ButtonComponent restartButton;
        private ButtonComponent nextButton;

        private Results results;

        public enum Result : byte {

            None = 0,

            Map,
            Restart,
            Next
        }

        public void OnParametersPass(Results results) {
            
            this.results = results;
        }

        public void OnParametersPass(HistoryItem historyItem) {
            
            this.results = new Results(historyItem);
        }

        public override void OnInit() {

            base.OnInit();

            // Tags 3 to 5 mark the map, restart and next button containers, and Tag6 marks the
            // victory-only part. Each button is fetched from the same tag as its container.
            this.buttonMapContainer = this.GetLayoutContainer(LayoutTag.Tag3);
            this.buttonRestartContainer = this.GetLayoutContainer(LayoutTag.Tag4);
            this.buttonNextContainer = this.GetLayoutContainer(LayoutTag.Tag5);

            this.victoryContainer = this.GetLayoutContainer(LayoutTag.Tag6);

            this.GetLayoutComponent(out this.header);
            this.GetLayoutComponent(out this.stars);
            this.GetLayoutComponent(out this.back);

            this.GetLayoutComponent(out this.mapButton, LayoutTag.Tag3);
            this.mapButton.SetCallback(this.OnMapButton);

            this.GetLayoutComponent(out this.restartButton, LayoutTag.Tag4);
            this.restartButton.SetCallback(this.OnRestartButton);

            this.GetLayoutComponent(out this.nextButton, LayoutTag.Tag5);
            this.nextButton.SetCallback(this.OnNextButton);
        }

        public IWindowNavigation GetNavigationDefault() {
            
            return this.mapButton;
        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();

            this.result = Result.None;
            
            // Any status other than Victory is treated as defeat.
            var victoryMode = this.results.localStatus == Results.LocalStatus.Victory;
            this.victoryContainer.ShowHide(victoryMode == true);
            
            this.header.SetText(victoryMode == true ? this.victory : this.defeat);
            
            // The map button always shows and restart shows only on defeat. The next container is
            // hidden on every show, yet the next button's enabled state is still set from whether
            // another map exists.
            this.buttonMapContainer.Show();
            this.buttonRestartContainer.ShowHide(victoryMode == false);
            this.buttonNextContainer.Hide();

            this.nextButton.SetEnabledState(CampaignManager.HasNextMap() == true);

            this.back.SetImage(victoryMode == false ? this.resDefeat : this.resVictory);

            if (victoryMode == true) {
                
                // On victory there is one star item per level of the last complexity; for example,
                // complexity 3 gives three stars. On defeat the stars list is not touched.
                this.stars.SetItems<LinkerComponent>((int)CampaignManager.GetLastComplexity());
                this.stars.Show();
            }

            // If a console keys module exists, its selectors are cleared and the map button
            // becomes the vertical navigation start.
            var keys = this.GetModule<ConsoleKeys>();
            if (keys != null) {
                keys.Clear(true);
                keys.AddSelector(this.GetNavigationDefault(), ConsoleKeys.Axis.Vertical);
            }
        }
        
        private void OnMapButton() {

            this.CheckRateUs(() => {

                this.result = Result.Map;
                this.FlowFunctionReturn(true);
            });
        }

        /// <summary>
        /// Restart skips the rate-us check and returns at once.
        /// </summary>
        private void OnRestartButton() {
            
            this.result = Result.Restart;
            this.FlowFunctionReturn(true);
        }

        private void OnNextButton() {
            
            this.CheckRateUs(() => {

                this.result = Result.Next;
                this.FlowFunctionReturn(true);
            });
        }

        /// <summary>
        /// Every branch runs callback directly, except the rate-us branch, which runs it when the
        /// rate-us window's function ends.
        /// </summary>
        private void CheckRateUs(System.Action callback) {

            // Outside an active campaign there is no mission to key on, so the check is skipped.
            if (CampaignManager.IsActive() == false) {
                
                callback();
                return;
            }

            var missionId = CampaignManager.GetMapInfo().mapId;
            // The PlayerPrefs key joins the configured rate-us version and the mission id. A
            // different version gives a new key that reads as 0, so the prompt can show again for
            // the same mission.
            var key = "Temp.RateUs." + GameData.GameDataSystem.Get(new GameData.GDInt("RateUs|Version")) + "." + missionId;
            var sessionCount = PlayerPrefs.GetInt(key, 0);

            // On tvOS the prompt is never shown.
            if (sessionCount == 0 &&
                WindowSystem.GetCurrentRuntimePlatform() != RuntimePlatform.tvOS) {

                var missionFounded = false;
                // Scans entries MissionId0 to MissionId(Count-1) for the current mission; for
                // example, Count 2 checks MissionId0 and MissionId1.
                var dataCount = GameData.GameDataSystem.Get(new GameData.GDInt("RateUs|Count"));
                for (int i = 0; i < dataCount; ++i) {

                    var data = GameData.GameDataSystem.Get(new GameData.GDInt(string.Format("RateUs|MissionId{0}", (object)i)));
                    if (data == missionId) {

                        missionFounded = true;
                        break;
                    }
                }

                if (missionFounded == true) {

                    // The flag is written before the window opens, so this mission does not prompt
                    // again however the window is closed.
                    PlayerPrefs.SetInt(key, 1);

                    this.FlowFunctionRateUs((routes) => {

                        callback();
                    });

                } else {

                    callback();
                }
                
            } else {

                callback();
            }
        }
    }

}
