/*
 * A menu tab that loads arena data, showing a loader and then either an error panel or the
 * conditions, leaderboard and go button. Containers and components are fetched once in OnInit.
 * Each show resets the panels and starts a new request whose callback fills them. The go button
 * replaces the last top-menu tab with the arena hero screen.
 */
namespace BRINOLIO.UI.Menu.ArenaTab
{
    using Gameplay;
    using Managers;
    using Managers.SocialPlatforms;
    using UI.Menu.ProfilePopup;
    using UI.Menu.Components;
    using UI.Menu.ArenaTabHero;
    using UI.Menu.TopMenu;
    using UnityEngine.UI.Windows;
    using BRINOLIO.Menu.Components.Leagues;
    using BRINOLIO.Menu.ArenaTab.Components;

    public class ArenaTabScreen : ArenaTabScreenBase
    {
        public bool showPopupOnHover = false;

        private WindowLayoutElement loaderContainer;
        private WindowLayoutElement contentContainer;
        private WindowLayoutElement errorContainer;

        private LeaderboardViewComponent leaderboard;
        private ArenaConditionsComponent conditions;

        private UI.Menu.Components.GoButtonComponent goButton;

        public override void OnInit()
        {
            base.OnInit();

            // Containers are found by layout tag: Tag7 is the loader, Tag3 the content and Tag6
            // the error panel. All three components are fetched from Tag0.
            this.loaderContainer = GetLayoutContainer(LayoutTag.Tag7);
            this.contentContainer = GetLayoutContainer(LayoutTag.Tag3);
            this.errorContainer = GetLayoutContainer(LayoutTag.Tag6);

            this.GetLayoutComponent<ArenaConditionsComponent>(out this.conditions, LayoutTag.Tag0);
            this.GetLayoutComponent<LeaderboardViewComponent>(out this.leaderboard, LayoutTag.Tag0);

            this.GetLayoutComponent<UI.Menu.Components.GoButtonComponent>(out this.goButton, LayoutTag.Tag0);
            this.goButton.SetCallback(GoFight);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            loaderContainer.Show();
            // Content and error are hidden instantly, so only the loader is visible while the
            // request runs.
            contentContainer.Hide(instant:true);
            errorContainer.Hide(instant: true);

            leaderboard.BeginLoad();

            ArenaManager.GetData((arena) =>
            {
                // On error the content container stays hidden, and this callback does not set up
                // the go button.
                if (arena.response.WithError())
                {
                    loaderContainer.Hide();
                    errorContainer.Show();
                }
                else
                {
                    conditions.SetInfo(arena);
                    // The leaderboard receives the full list, the user's own entries, the local
                    // profile's server id, the hover flag, and DoProfileShow as its per-item
                    // callback.
                    leaderboard.SetData(
                        arena.response.data.board.list,
                        arena.response.data.board.myList,
                        SocialUtils.GetActive().GetLocalProfile(0).serverUserId,
                        showPopupOnHover,
                        DoProfileShow
                        );

                    goButton.SetGoButtonState(true);
                    goButton.Show();

                    loaderContainer.Hide();
                    contentContainer.Show();
                }

                // EndLoad runs on both the error path and the success path.
                leaderboard.EndLoad();
            });
        }

        public void GoFight()
        {
            ArenaTabHero.ArenaTabHeroScreen newScreen = FlowHideArenaTabHero();

            TopMenuScreen topMenu = WindowSystem.FindOpened<TopMenuScreen>();
            topMenu.ReplaceLastTab(newScreen);
        }

        private void DoProfileShow(LeaderboardViewComponent.Item item)
        {
            WindowSystem.Show<ProfilePopupScreen>(item.userScore.userId);
        }

    }
}
