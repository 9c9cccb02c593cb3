using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.BattlePreparing.Waiting;
using UnityEngine.UI.Windows;
using Xunit;
using Matching = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;

namespace Game.Tests
{
    // J7: the arena as its tab reads it (ArenaManager.GetData: v/arena/get, the conditions the
    // server names, their rules from the data), then a rating match under those rules as the arena
    // hero tab starts it (the waiting screen with the arena's conditions), against a second player,
    // up to the battle's start: the rules are applied to the battle.
    [Collection(GameHarness.Collection)]
    public class ArenaTests
    {
        [Fact]
        public void AMatchUnderTheArenasRulesStartsWithThoseRules()
        {
            var game = FriendsScreenTests.ToMainMenu();
            using (var peer = new Peer(game.Server))
            {
                var sent = peer.Post<ArenaTO>("v/arena/get", null).data;
                ArenaManager.Arena arena = null;
                ArenaManager.GetData(a => arena = a);
                Assert.True(game.RunUntil(() => arena != null, 10f), "no arena");
                Assert.False(arena.response.WithError());
                Assert.Equal(sent.conditions, ArenaManager.GetConditions());
                Assert.NotEmpty(arena.infos);
                Assert.All(arena.infos, info => Assert.True((sent.conditions & (int)info.conditionKey) != 0));
                Assert.All(arena.unwrapedConditions, Assert.NotNull);

                // ArenaTabHeroScreen's parameters, then its go: the waiting screen.
                var profile = SocialUtils.GetActive().GetLocalProfile();
                var parameters = new Matching.Parameters().FillForRatingMatch();
                parameters.heroClientId = profile.heroClientId;
                parameters.conditions = ArenaManager.GetConditions();
                parameters.maps = MapsManager.GetMapsForMatching();
                parameters.playersCount = 0;
                var earlier = Battle.current; // a battle of an earlier run stays the static current until a new one starts
                WindowSystem.Show<WaitingScreen>(x => x.OnParametersPass(parameters));
                Assert.True(ArenaManager.IsActive());

                // The other player asks for the same match and follows the server's steps.
                peer.ConnectGame();
                var peerParameters = new Matching.Parameters().FillForRatingMatch();
                peerParameters.heroClientId = profile.heroClientId;
                peerParameters.conditions = parameters.conditions;
                peer.Send("Match", peerParameters);
                peer.Expect("Match.onReadyToCountdown");
                peer.Send("Match.Ready", string.Empty);
                peer.Expect("Match.onReady");
                peer.Send("Match.SetProgress", "{\"value\":1.0,\"completed\":true}");

                Assert.True(game.RunUntil(() => Battle.current != null && Battle.current != earlier && Battle.current.status == Battle.Status.Started, 120f),
                    "the battle did not start: " + GameHarness.Screen() + "\n" + string.Join("\n", game.Errors().Take(5)));
                var flags = Battle.current.GetFlags();
                foreach (var rule in new[] { BattleFlags.NoConvertToHouse, BattleFlags.NoConvertToSmithy, BattleFlags.NoConvertToTower, BattleFlags.NoUpgrade })
                    Assert.True((flags & rule) == rule, "no " + rule + " in " + flags);
                Assert.Contains(Battle.current.matchingResult.connectedPlayers, p => p.user.id == peer.userId);
            }
        }
    }
}
