using System.Linq;
using System.Reflection;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi.Chat;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.UI.Menu.FriendsPopup.Components;
using BRINOLIO.UI.Mobile.Common.Friends;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpCustom;
using BRINOLIO.UI.Mobile.Multiplayer.CustomPopup;
using BRINOLIO.UI.Mobile.Multiplayer.CustomPopup.Components;
using BRINOLIO.UI.Mobile.Multiplayer.EndMatch;
using BRINOLIO.UI.Mobile.Multiplayer.HeroChooser;
using BRINOLIO.UI.Mobile.Multiplayer.HeroChooser.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;
using Matching = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;
using ServerState = ServerStandIn.State;

namespace Game.Tests
{
    // J6 from the screens: the custom tab's Create opens the room popup as host; the room takes the
    // popup's first player count (2, FFA: the map TwinFords) and mode (Conquest) and shows its two
    // slots, the host in the first. The host taps the empty slot, picks a friend in the friends
    // screen; the friend joins; the host drags the friend's slot onto its own and they switch;
    // both get ready and the hero chooser opens. There the ready states start over: the host
    // picks its other hero, the friend sees it and is ready, and the chooser's countdown forces
    // the host's ready, which loads the match with that hero. The host gives up; the end screen's
    // rematch takes it back to the main menu.
    [Collection(GameHarness.Collection)]
    public class CustomRoomTests
    {
        [Fact]
        public void ARoomFromTheCustomTabTakesAFriendTheySwitchSlotsAndGetReady()
        {
            var game = MainMenuRun.Start(u => u.heroes[2].level = 1);
            var earlier = Battle.current;
            using (var friend = new Peer(game.Server))
            {
                var me = MainMenuRun.Profile.serverUserId;
                lock (ServerState.Gate) { ServerState.Get(me).friends.Add(friend.userId); ServerState.Get(friend.userId).friends.Add(me); }
                friend.ConnectChat();

                game.Click(MainMenuRun.Item<MpCustomComponent>().createCustomButtonLinker.Get<ButtonComponent>());
                var popup = game.WaitShown<CustomPopupScreen>();
                var view = popup.GetComponentsForListing().OfType<CustomRoomComponent>().Single();
                Assert.True(game.RunUntil(() => CustomGameManager.GetRoom() is CustomGameManager.Room r && r.matchingResult != null && r.matchingResult.mapId == 1001 && r.matchingResult.players == 2, 10f),
                    "the room did not take a player count: " + popup.GetListing());
                var room = CustomGameManager.GetRoom();
                Assert.Equal(ModType.Conquest, room.matchingParameters.GetWinMode());
                Assert.Equal(2, view.playerSlots.Count());
                PlayerSlotItemComponent Slot(int i) => view.playerSlots.GetItem<PlayerSlotItemComponent>(i);
                Assert.Equal(MainMenuRun.Profile.userName, Slot(0).username.GetText());

                game.Click(Slot(1));
                var friends = game.WaitShown<FriendsScreen>();
                FriendsCellComponent cell = null;
                Assert.True(game.RunUntil(() => (cell = friends.GetComponentsInChildren<FriendsCellComponent>().FirstOrDefault(c => c.IsVisible() && c.username.GetText() == friend.name)) != null, 10f),
                    "the friend is not listed: " + friends.GetListing());
                game.Click(cell);
                var invitation = friend.ExpectChat<NotifyGameRequestTO>(Type.OnNotifyGameRequest);
                friend.ConnectGame();
                friend.Send("Custom.Join", new Matching.Parameters { group = invitation.roomId.ToString() });
                friend.Expect("Custom.onJoin");
                Assert.True(game.RunUntil(() => room.GetSlot(1).userInfo != null && room.GetSlot(1).userInfo.id == friend.userId && Slot(1).username.GetText() == friend.name, 10f),
                    "the friend is not in the second slot: " + popup.GetListing());

                // The friend's slot dragged up onto the host's.
                var drag = new PointerEventData(EventSystem.current) { delta = new Vector2(0f, 120f) };
                Slot(1).OnBeginDrag(drag);
                Slot(1).OnDrag(drag);
                Slot(1).OnEndDrag(drag);
                Assert.True(game.RunUntil(() => room.GetSlot(0).userInfo?.id == friend.userId && room.GetSlot(1).userInfo?.id == me, 10f), "the slots did not switch: " + popup.GetListing());

                game.Click(view.goBattleButtonLinker.Get<ButtonComponent>());
                friend.Send("Custom.UpdateReady", "true");
                var chooser = game.WaitShown<HeroChooserScreen>();
                var heroes = chooser.GetComponentsForListing().OfType<HeroesChooserComponent>().Single();
                game.Click(heroes.GetItem<HeroesChooserItemComponent>(System.Array.FindIndex(HeroesManager.GetItems(x => x.info.clientId > 0), x => x.info.clientId == 2)));
                while (JSON.Deserialize<Matching.Result>(friend.Expect("Match.onUpdate").msg).connectedPlayers[1].user.hero.clientId != 2) { }
                friend.Send("Custom.UpdateReady", "true");
                game.Run(2f);
                Assert.False(MainMenuRun.IsShown<WaitingScreen>(), "the match loads before the host is ready: " + GameHarness.Screen());
                game.WaitShown<WaitingScreen>(35f);
                Assert.Equal(2, room.GetSlot(1).userInfo.hero.clientId);

                // The friend loads too; the host gives up and the friend reports its win. The end
                // screen's rematch, with no earlier room kept, takes the host back to the main menu.
                friend.Send("Match.SetProgress", "{\"value\":1.0,\"completed\":true}");
                var battle = BattleRun.Started(earlier);
                battle.players.me.Surrender();
                Assert.True(BattleRun.RunUntil(() => battle.players.me.defeatStatus != Battle.Results.DefeatStatus.None, 30), "the host is not defeated");
                friend.Send("BattleResults", new Battle.Results { localStatus = Battle.Results.LocalStatus.Victory });
                Assert.True(BattleRun.RunUntil(() => MainMenuRun.IsShown<EndMatchScreen>(), 30), "no end screen: " + GameHarness.Screen());
                game.Click((ButtonComponent)typeof(EndMatchScreen).GetField("repeatButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(WindowSystem.FindOpened<EndMatchScreen>()));
                Assert.True(game.RunUntilShown<MainMenuScreen>(30f), "no main menu after the rematch: " + GameHarness.Screen());
                game.NoExceptions();
            }
        }
    }
}
