using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Menu.Components.Leagues;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Common.Leagues;
using BRINOLIO.UI.Mobile.Common.Leagues.Components;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using UnityEngine.UI.Windows;
using Xunit;

namespace Game.Tests
{
    // J8: the rating page's league panel opens the leagues screen: the board from v/board/get with
    // the player's own row at the place the server gives, the league ladder with the player's league
    // marked; the panel itself shows that place (LeaguesManager.RefreshMyLeaguePlace at sign-in).
    [Collection(GameHarness.Collection)]
    public class LeaguesTests
    {
        [Fact]
        public void TheLeaguesScreenShowsTheBoardAndMyPlace()
        {
            var game = FriendsScreenTests.NewDevice();
            // Another player, signed in first with the same rating, is ranked above the new guest.
            using (var other = new Peer(game.Server))
            {
                game.ShowStart(GameHarness.GameStart);
                Assert.True(game.RunUntilShown<MainMenuScreen>(60f), "no main menu: " + GameHarness.Screen());
                var me = SocialUtils.GetActive().GetLocalProfile();
                var board = other.Post<BoardTO>("v/board/get", new IdTO(me.serverUserId)).data;
                var mine = board.list.Concat(board.myList).First(x => x.userId == me.serverUserId);
                Assert.True(mine.position > board.list.Concat(board.myList).First(x => x.userId == other.userId).position);

                var panel = WindowSystem.FindOpened<MainMenuScreen>().carouselComponent.FindItem<MpRatingComponent>().leagueInfo;
                Assert.True(game.RunUntil(() => me.leaguePlace == mine.position, 10f), "my place " + me.leaguePlace + ", the board's " + mine.position);
                Assert.Equal(mine.position.ToString(), panel.placeValue.GetText());
                Assert.Equal(UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.Get(LeaguesManager.GetLeagueByIndex(mine.leagueIndex).title), panel.caption.GetText());

                Assert.True(panel.TryClick());
                Assert.True(game.RunUntilShown<LeaguesScreen>(10f), "no leagues screen: " + GameHarness.Screen());
                var screen = WindowSystem.FindOpened<LeaguesScreen>();
                LeaderboardCellComponent myRow = null;
                Assert.True(game.RunUntil(() => (myRow = screen.GetComponentsForListing().OfType<LeaderboardCellComponent>().FirstOrDefault(c => c.IsVisible() && c.username.GetText() == me.userName)) != null, 10f),
                    "my row is not on the board: " + screen.GetListing());
                Assert.Equal(mine.position.ToString(), myRow.number.GetText());
                Assert.Equal(mine.score.ToString(), myRow.score.GetText());
                Assert.Contains(screen.GetComponentsForListing().OfType<LeaderboardCellComponent>(), c => c.IsVisible() && c.username.GetText() == other.name);

                var leagues = screen.GetComponentsForListing().OfType<LeaguesItemComponent>().ToList();
                Assert.Equal(LeaguesManager.GetLeagues().Length, leagues.Count);
                Assert.Equal(new[] { mine.leagueIndex }, Enumerable.Range(0, leagues.Count).Where(i => leagues[i].selectedContainer.IsVisibleSelf()));
            }
        }
    }
}
