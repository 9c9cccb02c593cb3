using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Menu.Components.Leagues;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Common.Leagues;
using BRINOLIO.UI.Mobile.Common.Leagues.Components;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;
using BRINOLIO.UI.Mobile.Profile.ProfilePopup;
using UnityEngine.UI.Windows.Components;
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
            // A fresh device, so the player signs in as a new guest.
            var game = FriendsScreenTests.NewDevice();
            // Another player, signed in first with the same rating, is ranked above the new guest.
            using (var other = new Peer(game.Server))
            {
                // The peer exists before the game starts, so it signs in first and ranks above the
                // guest with the same rating.
                game.ShowStart(GameHarness.GameStart);
                Assert.True(game.RunUntilShown<MainMenuScreen>(60f), "no main menu: " + GameHarness.Screen());
                var me = SocialUtils.GetActive().GetLocalProfile();
                // The expected place comes from the server through the other player, not from the
                // client under test.
                var board = other.Post<BoardTO>("v/board/get", new IdTO(me.serverUserId)).data;
                // The player's row may sit in either list or myList, so both are searched.
                var mine = board.list.Concat(board.myList).First(x => x.userId == me.serverUserId);
                // A larger position means a lower rank, so the guest signed in later must come
                // after the other player.
                Assert.True(mine.position > board.list.Concat(board.myList).First(x => x.userId == other.userId).position);

                var panel = WindowSystem.FindOpened<MainMenuScreen>().carouselComponent.FindItem<MpRatingComponent>().leagueInfo;
                // The place arrives after sign-in, so the panel is read only once the profile
                // holds the board's value.
                Assert.True(game.RunUntil(() => me.leaguePlace == mine.position, 10f), "my place " + me.leaguePlace + ", the board's " + mine.position);
                Assert.Equal(mine.position.ToString(), panel.placeValue.GetText());
                Assert.Equal(UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.Get(LeaguesManager.GetLeagueByIndex(mine.leagueIndex).title), panel.caption.GetText());

                Assert.True(panel.TryClick());
                Assert.True(game.RunUntilShown<LeaguesScreen>(10f), "no leagues screen: " + GameHarness.Screen());
                var screen = WindowSystem.FindOpened<LeaguesScreen>();
                LeaderboardCellComponent myRow = null;
                // Only visible cells count, and myRow is set inside the wait so it can be checked
                // afterwards.
                Assert.True(game.RunUntil(() => (myRow = screen.GetComponentsForListing().OfType<LeaderboardCellComponent>().FirstOrDefault(c => c.IsVisible() && c.username.GetText() == me.userName)) != null, 10f),
                    "my row is not on the board: " + screen.GetListing());
                Assert.Equal(mine.position.ToString(), myRow.number.GetText());
                Assert.Equal(mine.score.ToString(), myRow.score.GetText());
                Assert.Contains(screen.GetComponentsForListing().OfType<LeaderboardCellComponent>(), c => c.IsVisible() && c.username.GetText() == other.name);

                var leagues = screen.GetComponentsForListing().OfType<LeaguesItemComponent>().ToList();
                Assert.Equal(LeaguesManager.GetLeagues().Length, leagues.Count);
                // Exactly one league item is marked, and it is the one at the player's league
                // index.
                Assert.Equal(new[] { mine.leagueIndex }, Enumerable.Range(0, leagues.Count).Where(i => leagues[i].selectedContainer.IsVisibleSelf()));
            }
        }

        // A row of the board opens that player's profile (ProfilePopupScreen: v/profile/byId into
        // its ProfileComponent) with name, league and statistics; its add-friend button asks the
        // server, and the other player sees the request.
        [Fact]
        public void ABoardRowOpensThatPlayersProfileWhereThePlayerAddsThemAsFriend()
        {
            var game = FriendsScreenTests.NewDevice();
            using (var other = new Peer(game.Server))
            {
                game.ShowStart(GameHarness.GameStart);
                game.WaitShown<MainMenuScreen>(60f);
                game.Click(MainMenuRun.Item<MpRatingComponent>().leagueInfo);
                var screen = game.WaitShown<LeaguesScreen>();
                LeaderboardCellComponent row = null;
                // The other player's row may appear only after the board loads, so the test waits
                // for a visible cell with that name.
                Assert.True(game.RunUntil(() => (row = screen.GetComponentsForListing().OfType<LeaderboardCellComponent>().FirstOrDefault(c => c.IsVisible() && c.username.GetText() == other.name)) != null, 10f),
                    "no row of the other player: " + screen.GetListing());
                game.Click(row);

                var popup = game.WaitShown<ProfilePopupScreen>();
                var profile = popup.GetComponentsForListing().OfType<ProfileComponent>().Single();
                // The popup can show before the profile arrives, so the test waits for the other
                // player's name.
                Assert.True(game.RunUntil(() => profile.IsVisible() && profile.username.GetText() == other.name, 10f), "the profile does not show: " + popup.GetListing());
                var board = other.Post<BoardTO>("v/board/get", new IdTO(other.userId)).data;
                // The other player's league is taken from the server's board for that player's own
                // id.
                var league = LeaguesManager.GetLeagueByIndex(board.list.Concat(board.myList).First(x => x.userId == other.userId).leagueIndex);
                Assert.Equal(UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.Get(league.title), profile.league.caption.GetText());
                // The other player has played no games, so all three statistics are zero.
                Assert.Equal(new[] { "0", "0", "0" }, profile.statistic.items.Select(x => x.value.GetText()));

                game.Click(profile.addFriendButtonLinker.Get<ButtonComponent>());
                // The request is checked from the other side: the other player's friend list must
                // hold the guest's server id.
                Assert.True(game.RunUntil(() => other.Post<FriendListTO>("v/friend/getAll", null).data.list.Any(x => x.userId == SocialUtils.GetActive().GetLocalProfile().serverUserId), 10f),
                    "no friend request reached the other player");
                game.NoExceptions();
            }
        }
    }
}
