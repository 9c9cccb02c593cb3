using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.BattlePreparing.Waiting;
using UnityEngine.UI.Windows;
using Xunit;
using Matching = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;

namespace Game.Tests
{
    // A match already running: a third client invited to watch it (InviteSpectator, the chat's
    // invitation accepted, Spectate) follows it in a spectator's battle; a player who drops comes
    // back into it (MatchReconnect) and gets what was played meanwhile.
    [Collection(GameHarness.Collection)]
    public class SpectateAndReconnectTests
    {
        static string Package(long tick, byte playerIndex, string method, params object[] parameters) => Message.ByteArrayToString(NetworkRPC.Serialize(MatchTests.Package(tick, playerIndex, method, parameters)));

        [Fact]
        public void AClientInvitedToSpectateARunningMatchWatchesItsBattle()
        {
            var game = FriendsScreenTests.ToMainMenu();
            var me = SocialUtils.GetActive().GetLocalProfile().serverUserId;
            using (var host = new Peer(game.Server))
            using (var other = new Peer(game.Server))
            {
                // The host's room for two on map 1001, the other player invited and joined; both ready, then ready again in the hero choice, both load.
                host.ConnectGame();
                host.Send("Custom.Create", new Matching.Parameters { mapId = 1001, mode = (int)BRINOLIO.Database.Map.Mode.FFA, playersCount = 2 });
                var roomId = long.Parse(JSON.Deserialize<Matching.CustomJoined>(host.Expect("Custom.onJoin").msg).roomId);
                host.Send("Custom.Update", new Matching.CustomUpdate { invite = new Matching.CustomUpdate.SlotInvite { idx = 1, invitedUserId = other.userId } });
                other.ConnectGame();
                other.Send("Custom.Join", new Matching.Parameters { group = roomId.ToString() });
                other.Expect("Custom.onJoin");
                host.Send("Custom.UpdateReady", "true");
                other.Send("Custom.UpdateReady", "true");
                while (!JSON.Deserialize<Matching.Result>(host.Expect("Match.onUpdate").msg).connectedPlayers.All(p => p.user != null && p.custom.isReady)) { }
                // Ready again in the hero choice.
                host.Send("Custom.UpdateReady", "true");
                other.Send("Custom.UpdateReady", "true");
                while (!JSON.Deserialize<Matching.Result>(host.Expect("Match.onUpdate").msg).connectedPlayers.All(p => p.user != null && p.custom.isReady)) { }
                host.Send("Match.SetProgress", "{\"value\":1.0,\"completed\":true}");
                other.Send("Match.SetProgress", "{\"value\":1.0,\"completed\":true}");
                host.Expect("Match.onProgressReady");
                host.Send("NotifyGame", Package(5, 0, "SendEmotion_RPC", 2));
                other.Expect("onNotifyGame");

                // The host invites the client to watch; the client accepts the invitation it was notified of.
                host.Send("InviteSpectator", new SpectatorInviteTO { userId = me });
                INotification invitation = null;
                Assert.True(game.RunUntil(() =>
                {
                    NotificationsManager.GetList(list => invitation = list.FirstOrDefault(n => n is INotificationGameRequest r && r.GetRoomId() == roomId));
                    return invitation != null;
                }, 20f), "no spectator invitation");
                Assert.Equal(BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType.Spectator, ((INotificationGameRequest)invitation).GetClientType());
                var earlier = Battle.current;
                NotificationsManager.ApplyAccept(invitation, () => { }, r => { }, false);

                // The spectator's battle loads and gets what was played, then what is played on.
                Assert.True(game.RunUntil(() => Battle.current != null && Battle.current != earlier && Battle.current.HasMode(Battle.Mode.Spectator), 60f),
                    "no spectator's battle: " + GameHarness.Screen() + "\n" + string.Join("\n", game.Errors().Take(5)));
                var battle = Battle.current;
                Assert.Contains(battle.matchingResult.connectedPlayers, p => p.user.id == host.userId);
                Assert.Equal(battle.players.spectator, battle.players.me);
                Assert.True(game.RunUntil(() => battle.network.GetMaxTick() == 5, 30f), "the spectator did not get what was played");
                host.Send("NotifyGame", Package(9, 0, "SendEmotion_RPC", 3));
                other.Expect("onNotifyGame");
                Assert.True(game.RunUntil(() => battle.network.GetMaxTick() == 9, 30f), "the spectator did not get what is played on");
            }
        }

        [Fact]
        public void APlayerWhoDropsOutOfARunningMatchComesBackIntoItAndGetsWhatWasPlayedMeanwhile()
        {
            var game = FriendsScreenTests.ToMainMenu();
            using (var peer = new Peer(game.Server))
            {
                // A rating match with a time limit as the waiting screen starts it, the other player following the server's steps.
                var parameters = new Matching.Parameters().FillForRatingMatch();
                parameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
                parameters.SetWinMode(BRINOLIO.Gameplay.Modules.Mods.ModType.TimeMod);
                var earlier = Battle.current;
                WindowSystem.Show<WaitingScreen>(x => x.OnParametersPass(parameters));
                peer.ConnectGame();
                peer.Send("Match", parameters);
                peer.Expect("Match.onReadyToCountdown");
                peer.Send("Match.Ready", string.Empty);
                peer.Expect("Match.onReady");
                peer.Send("Match.SetProgress", "{\"value\":1.0,\"completed\":true}");
                Assert.True(game.RunUntil(() => Battle.current != null && Battle.current != earlier && Battle.current.status == Battle.Status.Started, 120f),
                    "the battle did not start: " + GameHarness.Screen() + "\n" + string.Join("\n", game.Errors().Take(5)));
                var battle = Battle.current;
                Assert.True(BattleRun.RunUntil(() => battle.GetTick() > 10, 5), "the battle's ticks do not run");

                // The link drops (what the connector does on a lost connection); the battle reconnects.
                var tcp = (TcpConnector)typeof(MultiplayerManager).GetField("tcp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(MultiplayerManager.instance);
                tcp.Disconnect();
                Assert.True(game.RunUntil(() => battle.isReconnecting, 5f), "the battle did not notice the drop");
                peer.Expect("onPlayerDisconnected");
                peer.Send("NotifyGame", Package(7, 1, "SendEmotion_RPC", 2));
                Assert.True(game.RunUntil(() => !battle.isReconnecting && MultiplayerManager.IsConnected() && battle.network.GetMaxTick() == 7, 30f),
                    "no reconnect: " + string.Join("\n", game.Errors().Take(5)));
                Assert.Same(battle, Battle.current);
                // The time limit restored with the start state still runs: nobody is defeated by it.
                BattleRun.RunUntil(() => false, 2);
                Assert.Equal(Battle.Status.Started, battle.status);
                Assert.DoesNotContain(battle.players.players, p => p.dead);
            }
        }
    }
}
