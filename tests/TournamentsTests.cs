using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using Xunit;

namespace Game.Tests
{
    // J9: the current tournament that TournamentsManager reads after sign-in (v/tournament/get):
    // its conditions, members and start time with the countdown running; the player registers
    // (v/tournament/reg) and unregisters (v/tournament/unreg) as the tournaments tab's button does,
    // and the server's count follows.
    [Collection(GameHarness.Collection)]
    public class TournamentsTests
    {
        [Fact]
        public void APlayerRegistersForTheTournamentThenUnregisters()
        {
            var game = FriendsScreenTests.ToMainMenu();
            using (var other = new Peer(game.Server))
            {
                TournamentTO Read() => other.Post<TournamentTO>("v/tournament/get", null).data;
                var before = Read();
                var tournament = TournamentsManager.GetCurrentTournament();
                Assert.NotNull(tournament);
                Assert.Equal(before.startTs, tournament.startTs);
                Assert.Equal(before.members, tournament.members);
                Assert.NotEmpty(tournament.conditions);
                Assert.False(TournamentsManager.IsRegisteredPlayer());
                var countdown = tournament.GetCountdown();
                Assert.True(countdown > 60.0, "the countdown: " + countdown);
                game.Run(2f);
                Assert.InRange(countdown - tournament.GetCountdown(), 1.9, 2.1);

                TournamentsManager.RegisterPlayer();
                Assert.True(game.RunUntil(() => Read().members == before.members + 1, 10f), "not registered on the server");
                Assert.True(game.RunUntil(() => tournament.members == before.members + 1, 10f), "the client's count: " + tournament.members);
                Assert.True(TournamentsManager.IsRegisteredPlayer());
                Assert.True(Read().takePart == false, "the other player is not registered");
                Assert.False(TournamentsManager.IsReadyToMatch());

                TournamentsManager.UnregisterPlayer();
                Assert.True(game.RunUntil(() => Read().members == before.members, 10f), "still registered on the server");
                Assert.True(game.RunUntil(() => tournament.members == before.members, 10f), "the client's count: " + tournament.members);
                Assert.False(TournamentsManager.IsRegisteredPlayer());
            }
        }
    }
}
