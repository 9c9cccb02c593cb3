using System.Collections.Generic;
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
            // A signed-in player at the main menu, whose tournament has been read at sign-in.
            var game = FriendsScreenTests.ToMainMenu();
            using (var other = new Peer(game.Server))
            {
                // The server's view is read through another player, not through
                // TournamentsManager.
                TournamentTO Read() => other.Post<TournamentTO>("v/tournament/get", null).data;
                var before = Read();
                var tournament = TournamentsManager.GetCurrentTournament();
                Assert.NotNull(tournament);
                Assert.Equal(before.startTs, tournament.startTs);
                Assert.Equal(before.members, tournament.members);
                Assert.NotEmpty(tournament.conditions);
                Assert.False(TournamentsManager.IsRegisteredPlayer());
                var countdown = tournament.GetCountdown();
                // More than a minute is left, so the tournament cannot start during the test.
                Assert.True(countdown > 60.0, "the countdown: " + countdown);
                game.Run(2f);
                // The countdown follows game time: running 2 s takes between 1.9 and 2.1 off it.
                Assert.InRange(countdown - tournament.GetCountdown(), 1.9, 2.1);

                TournamentsManager.RegisterPlayer();
                Assert.True(game.RunUntil(() => Read().members == before.members + 1, 10f), "not registered on the server");
                // The client's count updates apart from the server's, so it needs its own wait.
                Assert.True(game.RunUntil(() => tournament.members == before.members + 1, 10f), "the client's count: " + tournament.members);
                Assert.True(TournamentsManager.IsRegisteredPlayer());
                // takePart belongs to the requester, and the other player never registered.
                Assert.True(Read().takePart == false, "the other player is not registered");
                // Registering alone does not make the player ready to match.
                Assert.False(TournamentsManager.IsReadyToMatch());

                TournamentsManager.UnregisterPlayer();
                Assert.True(game.RunUntil(() => Read().members == before.members, 10f), "still registered on the server");
                Assert.True(game.RunUntil(() => tournament.members == before.members, 10f), "the client's count: " + tournament.members);
                Assert.False(TournamentsManager.IsRegisteredPlayer());
            }
        }

        /// <summary>
        /// The other players have taken every place: the server refuses the registration, and the
        /// client shows the player unregistered and the count it had.
        /// </summary>
        [Fact]
        public void AFullTournamentRefusesTheRegistration()
        {
            var game = FriendsScreenTests.ToMainMenu();
            var tournament = TournamentsManager.GetCurrentTournament();
            var members = tournament.members;
            var others = new List<Peer>();
            try
            {
                // Peers register until they and the existing members reach
                // MainMenuRun.Data.tournament.members, and each registration must succeed.
                while (others.Count + members < MainMenuRun.Data.tournament.members)
                {
                    others.Add(new Peer(game.Server));
                    Assert.False(others[others.Count - 1].Post<StateTO>("v/tournament/reg", null).WithError());
                }

                TournamentsManager.RegisterPlayer();
                Assert.True(game.RunUntil(() => !TournamentsManager.IsRegisteredPlayer(), 10f), "shown registered though the server refused");
                // The refused request leaves the client's count where it was.
                Assert.Equal(members, tournament.members);
                // The server user's tournament flag stays false.
                Assert.False(MainMenuRun.ServerUser.tournament);
                game.NoExceptions();
            }
            finally
            {
                // Every peer is unregistered and disposed even when an assertion failed, so later
                // tests in the collection do not find the tournament full.
                foreach (var other in others) { other.Post<StateTO>("v/tournament/unreg", null); other.Dispose(); }
            }
        }
    }
}
