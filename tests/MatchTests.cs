using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.ServerApi;
using Xunit;
using ServerState = ServerStandIn.State;
using Matching = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;

namespace Game.Tests
{
    // J5: a rating match. The game client makes the waiting screen's calls (save hero, choose the
    // game server, connect, match, ready, progress, start time, NotifyGame, results); the other
    // player is a peer scripted from the game's Message frames.
    [Collection(GameHarness.Collection)]
    public class MatchTests
    {
        /// <summary>What a finished match left with the game client.</summary>
        public class Played
        {
            public Matching.Result matching;
            public long gameStartTime;
            public NetworkPackage fromPeer;
            public NetworkPackage toPeer;
            public Battle.BattleDropTO drop;
            public HistoryListTO.HistoryItem history;
        }

        internal static NetworkPackage Package(long tick, byte playerIndex, string method, params object[] parameters) => new NetworkPackage
        {
            header = new RPCHeader(tick, playerIndex, 0),
            networkId = 1,
            methodName = method,
            parameters = parameters,
        };

        /// <summary>A battle's results as a client reports them: its stamps are the game clock's milliseconds (a 1:35 battle from the start time).</summary>
        static Battle.Results Results(Matching.Result matching, long winnerId, bool iWon, long start)
        {
            return new Battle.Results
            {
                localStatus = iWon ? Battle.Results.LocalStatus.Victory : Battle.Results.LocalStatus.Defeat,
                matchStatistic = matching.connectedPlayers.Select(p => new PlayerStatistic
                {
                    playerInfo = p.info,
                    winner = p.user.id == winnerId,
                    experience = 10,
                    values = new float[] { 1, 2, 3 },
                }).ToList(),
                startBattleTime = start,
                endBattleTime = start + 95000,
            };
        }

        /// <summary>A rating match between the game client and the peer, played as the waiting screen and the battle drive it; the client wins (unless told otherwise).</summary>
        public static Played PlayRatingMatch(ClientSession client, Peer peer) => PlayRatingMatch(peer);

        /// <summary>The same for the signed-in local profile of any run (a client booted through its screens too).</summary>
        public static Played PlayRatingMatch(Peer peer, bool clientWins = true)
        {
            var client = new { Profile = BRINOLIO.Managers.SocialUtils.GetActive().GetLocalProfile(0) };
            var played = new Played();
            var parameters = new Matching.Parameters().FillForRatingMatch();
            parameters.heroClientId = client.Profile.heroClientId;

            // WaitingScreen.StartMatching
            MultiplayerManager.Disconnect(() => { });
            var hero = ClientSession.Call<ResponseData<BuyHeroResponseTO>>(cb => NetworkManager.SaveHero(parameters.heroClientId, 0, 0, cb));
            Assert.False(hero.WithError());
            var server = ClientSession.Call<ResponseData<ChooseGameServerResponseTO>>(cb => NetworkManager.ChooseGameServer(parameters, cb));
            Assert.False(server.WithError());
            bool connected = false, countdown = false, disconnected = false;
            var timeSync = BaseManager<NetworkManager>.instance.timeSyncClient;
            var connecting = timeSync.GetLocalTime();
            MultiplayerManager.Connect(server.data.host, server.data.port, parameters, () => connected = true, () => disconnected = true);
            Assert.True(ClientSession.RunUntil(() => connected), "the game server did not answer Connect");
            // The time sync's ping: the server answers with the client's stamp and its own clock.
            // The game's TimeSyncClient pings too while connected (a second after its last ping),
            // each Ping setting the one answer callback: this ping goes after the time sync's first
            // answer on this link, and the answer with its stamp is its own (one to the time sync's
            // ping may still reach the callback this Ping sets).
            Assert.True(ClientSession.RunUntil(() => timeSync.lastResponseTime >= connecting), "the time sync got no onPing");
            var sent = MultiplayerManager.DateTimeToJavaTimeStamp(System.DateTime.UtcNow);
            long[] pong = null;
            MultiplayerManager.Ping(sent, (s, r) => { if (s == sent) pong = new[] { s, r }; });
            Assert.True(ClientSession.RunUntil(() => pong != null), "no onPing with the client's stamp");
            Assert.InRange(pong[1], sent - 5000, sent + 5000);
            MultiplayerManager.Match(parameters, r => { }, () => countdown = true);

            peer.ConnectGame();
            var peerParameters = new Matching.Parameters().FillForRatingMatch();
            peerParameters.heroClientId = 1;
            peer.Send("Match", peerParameters);
            Assert.True(ClientSession.RunUntil(() => countdown), "no countdown for the client");
            peer.Expect("Match.onReadyToCountdown");
            played.matching = MultiplayerManager.GetMatchingResult();

            // WaitingScreen.CountAndStart, then PrepareBattle
            Matching.Result ready = null;
            MultiplayerManager.Ready(r => ready = r);
            peer.Send("Match.Ready", string.Empty);
            Assert.True(ClientSession.RunUntil(() => ready != null), "no Match.onReady");
            peer.Expect("Match.onReady");
            MultiplayerManager.LoadedTO loaded = null;
            MultiplayerManager.SetLoaded(t => played.gameStartTime = t);
            MultiplayerManager.SubscribeProgressReceived(p => { }, to => loaded = to);
            MultiplayerManager.SetProgress(0.5f);
            MultiplayerManager.SetProgress(1f, completed: true);
            peer.Send("Match.SetProgress", "{\"value\":1.0,\"completed\":true}");
            Assert.True(ClientSession.RunUntil(() => loaded != null), "no start time");
            peer.Expect("Match.onProgressReady");

            // The battle's RPCs: NotifyGame relayed to the other player, in order.
            var received = new List<byte[]>();
            MultiplayerManager.SetOnNotifyGame(bytes => received.Add(bytes));
            MultiplayerManager.NotifyGame(NetworkRPC.Serialize(Package(5, 0, "SendEmotion_RPC", 2)));
            played.toPeer = NetworkRPC.Deserialize(Message.StringToByteArray(peer.Expect("onNotifyGame").msg));
            peer.Send("NotifyGame", Message.ByteArrayToString(NetworkRPC.Serialize(Package(7, 1, "OnPlayerSurrender_RPC"))));
            Assert.True(ClientSession.RunUntil(() => received.Count == 1), "the peer's NotifyGame was not relayed");
            played.fromPeer = NetworkRPC.Deserialize(received[0]);

            // GameplayScreen.OnEndGame: both report; the client won.
            var winner = clientWins ? client.Profile.serverUserId : peer.userId;
            MultiplayerManager.EndGame(Results(played.matching, winner, clientWins, played.gameStartTime), d => played.drop = d, h => played.history = h);
            peer.Send("BattleResults", Results(played.matching, winner, !clientWins, played.gameStartTime));
            Assert.True(ClientSession.RunUntil(() => played.history != null && (played.drop != null || clientWins == false)), "no battle results");
            peer.Expect("onBattleResults");
            Assert.False(disconnected);
            return played;
        }

        [Fact]
        public void TwoPlayersArePairedTheirNotifyGameIsRelayedAndTheWinnerGetsRating()
        {
            using (var client = ClientSession.Boot())
            using (var peer = new Peer(client.ports))
            {
                var me = client.Profile.serverUserId;
                var played = PlayRatingMatch(client, peer);

                Assert.Equal(1001, played.matching.mapId);
                Assert.Equal(new[] { me, peer.userId }.OrderBy(x => x), played.matching.connectedPlayers.Select(p => p.user.id).OrderBy(x => x));
                Assert.True(played.gameStartTime > MultiplayerManager.DateTimeToJavaTimeStamp(System.DateTime.UtcNow) - 1000);
                Assert.Equal("SendEmotion_RPC", played.toPeer.methodName);
                Assert.Equal(5, played.toPeer.header.tick);
                Assert.Equal("OnPlayerSurrender_RPC", played.fromPeer.methodName);
                Assert.Equal(7, played.fromPeer.header.tick);

                var mine = played.history.GetMe();
                Assert.True(mine.win);
                Assert.True(mine.score > 0);
                Assert.Equal(2, played.history.players.Length);
                // The winner reported first; its results still hold the loser's rating after the loss.
                var loser = played.history.players.Single(p => p.userInfo.userId == peer.userId);
                lock (ServerState.Gate) Assert.Equal(ServerState.Get(peer.userId).rating, loser.scoreTotal);
                Assert.True(loser.score < 0);
                Assert.False(played.drop.IsNoSlot());
                Assert.NotNull(ChestsManager.GetItem(played.drop.slotChest.clientId));
            }
        }
    }
}
