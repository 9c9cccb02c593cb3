using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.UI.Functions.RateUs.RateUs;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.Multiplayer.EndMatch;
using BRINOLIO.UI.Mobile.Multiplayer.EndMatch.Components;
using BRINOLIO.UI.Mobile.Multiplayer.Roulette;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;
using Matching = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;

namespace Game.Tests
{
    // J5: a rating match. The waiting screen makes its calls (save hero, choose the game server,
    // connect, match, ready, load, progress) and starts the battle; the other player is a peer
    // scripted from the game's Message frames, whose surrender reaches the battle as its NotifyGame;
    // the gameplay screen reports the end and shows the end screen with the server's results.
    [Collection(GameHarness.Collection)]
    public class MatchTests
    {
        /// <summary>What a finished match left with the game client.</summary>
        public class Played
        {
            public Battle battle;
            public Matching.Result matching;
            public long surrenderTick;
            public EndMatchScreen end;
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

        static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// A rating match from the main menu, started with the waiting screen as its battle button
        /// starts it; the loser gives up: the peer's surrender sent to the game server as its
        /// NotifyGame, or the client's own (what the battle menu's defeat calls). Ends at the end screen.
        /// </summary>
        public static Played PlayRatingMatch(Peer peer, bool clientWins = true)
        {
            var parameters = new Matching.Parameters().FillForRatingMatch();
            parameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
            var earlier = Battle.current;
            WindowSystem.Show<WaitingScreen>(x => x.OnParametersPass(parameters));
            peer.ConnectGame();
            var peerParameters = new Matching.Parameters().FillForRatingMatch();
            peerParameters.heroClientId = 1;
            peer.Send("Match", peerParameters);
            peer.Expect("Match.onReadyToCountdown");
            peer.Send("Match.Ready", string.Empty);
            peer.Expect("Match.onReady");
            peer.Send("Match.SetProgress", "{\"value\":1.0,\"completed\":true}");
            var battle = BattleRun.Started(earlier);
            var played = new Played { battle = battle, matching = battle.matchingResult };

            var other = battle.players.players.Single(p => p != battle.players.me && !p.info.isNeutral);
            if (clientWins)
            {
                played.surrenderTick = battle.GetTick() + 15;
                var surrender = new NetworkPackage
                {
                    header = new RPCHeader(played.surrenderTick, (byte)other.index, 0),
                    networkGroupIndex = (byte)other.networkGroup,
                    networkId = other.networkId,
                    methodName = "OnPlayerSurrender_RPC",
                    parameters = new object[0],
                };
                peer.Send("NotifyGame", Message.ByteArrayToString(NetworkRPC.Serialize(surrender)));
            }
            else
            {
                battle.players.me.Surrender();
            }
            // Once the battle has ended, the peer's client reports its own result, as its
            // GameplayScreen.OnEndGame would: the server answers both once both have reported.
            BattleRun.RunUntil(() => (clientWins ? other : battle.players.me).defeatStatus != Battle.Results.DefeatStatus.None, 30);
            peer.Send("BattleResults", new Battle.Results { localStatus = clientWins ? Battle.Results.LocalStatus.Defeat : Battle.Results.LocalStatus.Victory });

            Assert.True(BattleRun.RunUntil(() => WindowSystem.FindOpened<EndMatchScreen>() is EndMatchScreen w && w.GetState() == WindowObjectState.Shown, 30),
                "no end screen: " + GameHarness.Screen());
            played.end = WindowSystem.FindOpened<EndMatchScreen>();
            played.drop = Field<Battle.BattleDropTO>(played.end, "resultBattleDrop");
            played.history = Field<HistoryListTO.HistoryItem>(played.end, "historyItem");
            return played;
        }

        /// <summary>From the end screen back to the main menu: the wheel a win opens closed once it stops, then Continue (and No to the rate-us prompt).</summary>
        internal static void ToMainMenu(GameHarness game, Played played)
        {
            if (played.history.GetMe().win)
            {
                var wheel = game.WaitShown<RouletteScreen>(5f).GetComponentInChildren<BRINOLIO.UI.Mobile.Multiplayer.Roulette.Components.RouletteComponent>();
                var close = wheel.closeButtonLinker.Get<ButtonComponent>();
                Assert.True(game.RunUntil(() => close.IsVisible(), wheel.spinTime + 2f), "the wheel did not stop");
                game.Click(close);
            }
            game.Click(Field<ButtonComponent>(played.end, "continueButton"));
            // A win may first ask to rate the game: No.
            Assert.True(game.RunUntil(() => MainMenuRun.IsShown<MainMenuScreen>() || MainMenuRun.IsShown<RateUsScreen>(), 30f), "no main menu: " + GameHarness.Screen());
            if (MainMenuRun.IsShown<RateUsScreen>())
                game.Click(WindowSystem.FindOpened<RateUsScreen>().GetComponentsForListing().OfType<ButtonComponent>().First(b => b.GetType() == typeof(ButtonComponent) && b.IsVisible()));
            Assert.True(game.RunUntilShown<MainMenuScreen>(30f), "no main menu: " + GameHarness.Screen());
            game.Run(0.5f);
        }

        [Fact]
        public void TwoPlayersArePairedThePeersSurrenderEndsTheBattleAndTheWinnerGetsRating()
        {
            var game = MainMenuRun.Start();
            using (var peer = new Peer(game.Server))
            {
                var me = MainMenuRun.Profile.serverUserId;
                var rating = MainMenuRun.Profile.leagueRating;
                var played = PlayRatingMatch(peer);

                Assert.Equal(1001, played.battle.map.mapId);
                Assert.Equal(new[] { me, peer.userId }.OrderBy(x => x), played.matching.connectedPlayers.Select(p => p.user.id).OrderBy(x => x));
                var other = played.battle.players.players.Single(p => p != played.battle.players.me && !p.info.isNeutral);
                Assert.Equal(Battle.Results.DefeatStatus.Surrender, other.defeatStatus);
                Assert.Equal(Battle.Results.LocalStatus.Victory, played.battle.results.localStatus);

                var mine = played.history.GetMe();
                Assert.True(mine.win);
                Assert.True(mine.score > 0);
                Assert.Equal(2, played.history.players.Length);
                // The end screen shows every player's rating: the loser's (who started as the player did) after the loss too.
                var loser = played.history.players.Single(p => p.userInfo.userId == peer.userId);
                Assert.True(loser.score < 0);
                var row = played.end.GetComponentsInChildren<PlayersItemComponent>(true).Single(r => r.username.GetText() == peer.name);
                Assert.Equal((rating + loser.score).ToString(), row.ratingValue.GetText());
                Assert.NotNull(ChestsManager.GetItem(played.drop.slotChest.clientId));

                ToMainMenu(game, played);
                Assert.Equal(rating + mine.score, MainMenuRun.Profile.leagueRating);
                game.NoExceptions();
            }
        }

        [Fact]
        public void APeersPackageCallsOnlyTheRpcMethodsOfItsPlayer()
        {
            var game = MainMenuRun.Start();
            using (var peer = new Peer(game.Server))
            {
                var parameters = new Matching.Parameters().FillForRatingMatch();
                parameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
                var earlier = Battle.current;
                WindowSystem.Show<WaitingScreen>(x => x.OnParametersPass(parameters));
                peer.ConnectGame();
                peer.Send("Match", parameters);
                peer.Expect("Match.onReadyToCountdown");
                peer.Send("Match.Ready", string.Empty);
                peer.Expect("Match.onReady");
                peer.Send("Match.SetProgress", "{\"value\":1.0,\"completed\":true}");
                var battle = BattleRun.Started(earlier);
                var other = battle.players.players.Single(p => p != battle.players.me && !p.info.isNeutral);

                // The peer's package names its player's Surrender, the method its menu calls, not an RPC.
                var tick = battle.GetTick() + 15;
                var package = new NetworkPackage
                {
                    header = new RPCHeader(tick, (byte)other.index, 0),
                    networkGroupIndex = (byte)other.networkGroup,
                    networkId = other.networkId,
                    methodName = "Surrender",
                    parameters = new object[0],
                };
                peer.Send("NotifyGame", Message.ByteArrayToString(NetworkRPC.Serialize(package)));
                Assert.True(BattleRun.RunUntil(() => battle.GetTick() > tick + 15, 30), "the battle's ticks do not run");
                Assert.Equal(Battle.Results.DefeatStatus.None, other.defeatStatus);
            }
        }
    }
}
