/*
 * Post-match statistics screen. A history item passed in before showing drives the header,
 * scoreboard table, experience bar, winner list and medals. OnInit wires the layout components
 * once per instance, and OnShowBegin fills them each time the screen is shown. The back, replay
 * and rematch actions leave the function through FlowHideFunctionReturn after setting result, so
 * result records which choice ended the screen.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.ServerApi;
using static BRINOLIO.ServerApi.HistoryListTO;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.UI.Gameplay.TheEndGameStatistic;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using ASP = BRINOLIO.Managers.SocialPlatforms;
using ASU = BRINOLIO.Managers.SocialUtils;

namespace BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd
{
    public class TheEndScreen : TheEndScreenBase, IConsoleSelector
    {
        /// <summary>
        /// Stored as a byte. Continue is the default, and it is what result holds when the back
        /// button or the console back key ends the function.
        /// </summary>
        public enum Result : byte
        {
            Continue = 0,
            Replay,
            Rematch,
        }

        public Result result = Result.Continue;

        private WindowLayoutElement medalsContainer;
        private WindowLayoutElement experienceContainer;
        private WindowLayoutElement victoryContainer;

        private HeaderComponent header;
        private TableComponent table;
        private ExperienceComponent experience;
        private ListComponent winners;
        private MedalsComponent medals;

        private ButtonComponent backButton;
        private ButtonComponent matchButton;

        private HistoryItem historyItem;

        public void OnParametersPass(HistoryItem historyItem, MultiplayerManager.Matching.Parameters matchParameters)
        {

            this.historyItem = historyItem;

        }

        /// <summary>
        /// The components are fetched once per instance. Only the rematch button is null-checked,
        /// so a layout may omit it, while the other components are used directly later and must
        /// exist.
        /// </summary>
        public override void OnInit()
        {

            base.OnInit();

            this.GetLayoutComponent<HeaderComponent>(out this.header, tag: LayoutTag.Tag0);
            this.GetLayoutComponent<TableComponent>(out this.table, tag: LayoutTag.Tag3);
            this.GetLayoutComponent<ExperienceComponent>(out this.experience, tag: LayoutTag.Tag0);
            this.GetLayoutComponent<ListComponent>(out this.winners, tag: LayoutTag.Tag6);
            this.GetLayoutComponent<MedalsComponent>(out this.medals, tag: LayoutTag.Tag0);

            this.medalsContainer = this.GetLayoutContainer(tag: LayoutTag.Tag4);
            this.experienceContainer = this.GetLayoutContainer(tag: LayoutTag.Tag5);
            this.victoryContainer = this.GetLayoutContainer(tag: LayoutTag.Tag9);

            this.GetLayoutComponent<ButtonComponent>(out this.backButton, LayoutTag.Tag7);
            this.backButton.SetCallback(() =>
            {
                this.FlowHideFunctionReturn(false);

            });

            this.GetLayoutComponent<ButtonComponent>(out this.matchButton, LayoutTag.Tag10);
            if (this.matchButton != null)
            {

                this.matchButton.SetCallback(this.OnRematch);

            }

        }

        public override void OnShowBegin()
        {

            base.OnShowBegin();

            // Reset on every show so a Replay or Rematch from an earlier match does not carry
            // over.
            this.result = Result.Continue;

            var me = HistoryListUtils.GetMe(this.historyItem);
            // The experience bar starts at the current total minus what this match earned. For
            // example, exp 1200 and experience 150 animate from 1050 to 1200.
            var from = me.userInfo.exp - me.experience;
            var to = me.userInfo.exp;

            this.header.SetInfo(this.historyItem, onReplay: () =>
            {

                this.OnReplay();

            }, onSave: OnSaveReplay);

            this.table.SetInfo((ModType)this.historyItem.winMode, this.historyItem.players);

            this.experience.SetInfo(from, to);

            var items = HistoryListUtils.GetWinners(this.historyItem);
            this.winners.SetItems<WinnerComponent>(items.Count, (item, index) =>
            {

                item.SetInfo(items[index]);

            });

            this.medals.SetInfo(me);
            this.medals.GetRectTransform().SetAsLastSibling();

            // Emulator matches hide the medal and experience panels immediately, with no
            // transition.
            var isEmulator = Battle.current.matchingParameters.emulator == true;
            this.medalsContainer.ShowHide(isEmulator == false, AppearanceParameters.Default().ReplaceImmediately(true));
            this.experienceContainer.ShowHide(isEmulator == false, AppearanceParameters.Default().ReplaceImmediately(true));

            // Shown only for a winner and hidden again in OnShowEndLate, so the victory panel is
            // visible only during the show.
            this.victoryContainer.ShowHide(me.win == true);

            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null)
            {

                // Clearing first prevents repeated shows from stacking duplicate bindings. The
                // selector starts on the back button.
                consoleKeys.Clear();
                consoleKeys.AddBackButton(callback: () =>
                {

                    this.FlowHideFunctionReturn(false);

                });
                consoleKeys.AddSelector(this.GetNavigationDefault(), ConsoleKeys.Axis.Both);

            }

        }

        public override void OnShowEndLate()
        {

            base.OnShowEndLate();

            this.table.Show();


            this.victoryContainer.Hide();

        }

        /// <summary>
        /// Called once the battle has been unloaded; it makes the back button visible and notifies
        /// the header.
        /// </summary>
        public void OnBattleUnloaded()
        {

            this.backButton.Show();
            this.header.OnBattleUnloaded();

        }

        public IWindowNavigation GetNavigationDefault()
        {

            return this.backButton;

        }

        public void OnSaveReplay()
        {

            if (ASU.GetActive().IsRecordingPreviewAvailable() == true)
            {

                ASU.GetActive().ShowRecordingPreview();

            }

        }

        /// <summary>
        /// result is written before FlowHideFunctionReturn so it already holds the choice when the
        /// function returns.
        /// </summary>
        public void OnReplay()
        {

            this.result = Result.Replay;

            this.FlowHideFunctionReturn(false);

        }

        public void OnRematch()
        {

            this.result = Result.Rematch;

            this.FlowHideFunctionReturn(false);

        }

    }

}
