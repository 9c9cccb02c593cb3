using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.Replays;
using BRINOLIO.ServerApi;
using Xunit;
using Matching = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;

namespace Game.Tests
{
    // J10: a finished match read back as a replay through the client's server replay storage:
    // the history list, the item by id, the recorded RPC packages (the peer's surrender among them).
    [Collection(GameHarness.Collection)]
    public class ReplayTests
    {
        [Fact]
        public void AFinishedMatchIsReadBackFromHistoryAsAReplay()
        {
            var game = FriendsScreenTests.ToMainMenu();
            using (var peer = new Peer(game.Server))
            {
                var played = MatchTests.PlayRatingMatch(peer);
                var matchId = played.history.matchId;

                var storage = ReplaysManager.GetStorage(ReplayStorageBase.StorageType.Server);
                var headers = ClientSession.Call<HistoryListTO>(storage.LoadRawHeadersDataTO);
                var header = headers.list.Single(x => x.matchId == matchId);
                Assert.Equal(ReplayStorageBase.StorageType.Server, header.storageType);

                var item = ClientSession.Call<ResponseData<HistoryListTO.HistoryItem>>(cb => NetworkManager.GetBattleHistory(matchId, cb)).data;
                // What the waiting screen makes of a history item to start the replay.
                var replayMatch = new Matching.Result(item);
                Assert.Equal(played.matching.mapId, replayMatch.mapId);
                Assert.Equal(played.matching.connectedPlayers.Select(p => p.user.id).OrderBy(x => x), replayMatch.connectedPlayers.Select(p => p.user.id).OrderBy(x => x));
                Assert.Equal(Battle.Results.LocalStatus.Victory, new Battle.Results(item).localStatus);

                var packages = ClientSession.Call<NetworkPackage[]>(cb => storage.LoadReplayPackages(matchId, cb));
                Assert.Contains(packages, p => p.methodName == "OnPlayerSurrender_RPC" && p.header.tick == played.surrenderTick);
            }
        }
    }
}
