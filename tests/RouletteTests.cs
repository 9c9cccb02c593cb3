using System.Linq;
using BRINOLIO.UI.Mobile.Multiplayer.Roulette;
using BRINOLIO.UI.Mobile.Multiplayer.Roulette.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;

namespace Game.Tests
{
    /// <summary>The wheel after a won match.</summary>
    [Collection(GameHarness.Collection)]
    public class RouletteTests
    {
        /// <summary>
        /// A won rating match's end screen (the gameplay screen shows it with the server's history
        /// and drop) opens the wheel with the beaten player's hero; the first spin is the server's
        /// (free, step 1), the wheel turns for its spin time, then offers its close, which hides it.
        /// </summary>
        [Fact]
        public void AWonMatchSpinsTheWheelOfTheBeatenHeroes()
        {
            var game = MainMenuRun.Start();
            using (var peer = new Peer(game.Server))
            {
                var gems = MainMenuRun.Profile.resources.gems;
                var played = MatchTests.PlayRatingMatch(peer);
                var screen = game.WaitShown<RouletteScreen>(5f);
                var wheel = screen.GetComponentInChildren<RouletteComponent>();
                var beaten = played.history.players.Single(p => !p.win).heroClientId;
                Assert.Equal(new[] { beaten }, wheel.GetComponentsInChildren<RouletteItemComponent>().Where(x => x.IsVisible()).Select(x => x.heroInfo.clientId));
                var close = wheel.closeButtonLinker.Get<ButtonComponent>();
                Assert.False(close.IsVisible());

                Assert.True(game.RunUntil(() => close.IsVisible(), wheel.spinTime + 2f), "the wheel did not stop: " + screen.GetListing(true));
                Assert.Equal(1, MainMenuRun.ServerUser.rouletteStep);
                Assert.Equal(gems, MainMenuRun.Profile.resources.gems);
                game.Click(close);
                Assert.False(MainMenuRun.IsShown<RouletteScreen>());
                game.NoExceptions();
            }
        }
    }
}
