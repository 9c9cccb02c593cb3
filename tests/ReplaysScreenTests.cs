using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;
using BRINOLIO.UI.Mobile.Profile.Replays;
using BRINOLIO.UI.Mobile.Profile.Replays.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;

namespace Game.Tests
{
    // J10 from the screens: after a rating match, the profile page's match history lists it
    // (v/history/get); its play button opens the waiting screen with the history item, which starts
    // the battle in replay mode; the replay loads the recorded packages and re-simulates to its last
    // tick.
    [Collection(GameHarness.Collection)]
    public class ReplaysScreenTests
    {
        [Fact]
        public void AReplayPickedFromTheListPlaysToItsLastTick()
        {
            var game = FriendsScreenTests.ToMainMenu();
            using (var peer = new Peer(game.Server))
            {
                var played = MatchTests.PlayRatingMatch(peer);
                var matchId = played.history.matchId;
                MatchTests.ToMainMenu(game, played);

                var profile = WindowSystem.FindOpened<MainMenuScreen>().carouselComponent.FindItem<MyProfileComponent>();
                Assert.True(profile.matchesHistoryButtonLinker.Get<ButtonComponent>().TryClick());
                Assert.True(game.RunUntilShown<ReplaysScreen>(10f), "no replays screen: " + GameHarness.Screen());
                var screen = WindowSystem.FindOpened<ReplaysScreen>();
                ReplaysItemComponent item = null;
                Assert.True(game.RunUntil(() => (item = screen.GetComponentsForListing().OfType<ReplaysItemComponent>().FirstOrDefault(x => x.IsVisible() && x.matchId.GetText().Contains(matchId.ToString()))) != null, 20f),
                    "the match is not listed: " + screen.GetListing());
                // Its times as the list formats the battle's millisecond stamps: the length and the start.
                var length = System.TimeSpan.FromMilliseconds(played.history.endBattleTime - played.history.startBattleTime);
                Assert.True(length.TotalSeconds > 0 && length.TotalSeconds < 60, "length " + length);
                Assert.Equal(length.ToString(@"mm\:ss\.ff"), item.duration.GetText());
                Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d$", item.datetime.GetText());

                var earlier = Battle.current; // a battle of an earlier run stays the static current until a new one starts
                Assert.True(item.playButtonLinker.Get<ButtonComponent>().TryClick());
                Assert.True(game.RunUntil(() => WindowSystem.FindOpened<WaitingScreen>() != null || Battle.current != earlier, 10f), "no waiting screen: " + GameHarness.Screen());
                Assert.True(game.RunUntil(() => Battle.current != null && Battle.current != earlier && Battle.current.HasMode(Battle.Mode.Replay) && Battle.current.status == Battle.Status.Started, 60f),
                    "the replay did not start: " + GameHarness.Screen() + "\n" + string.Join("\n", game.Errors().Take(5)));
                var battle = Battle.current;
                var last = battle.network.GetMaxReplayTick();
                Assert.True(last >= 7, "the last tick " + last);
                Assert.True(game.RunUntil(() => battle.GetTick() >= last, 120f), "the replay stopped at tick " + battle.GetTick() + " of " + last);
                game.Run(1f);
                Assert.Equal(last, battle.GetTick());
                Assert.DoesNotContain(game.Errors(), e => e.Contains("Exception"));
            }
        }
    }
}
