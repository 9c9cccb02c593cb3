using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.ServerApi.Chat;
using Xunit;
using Matching = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;

namespace Game.Tests
{
    // J6, J15, J16: the game client accepts a friend request that came over chat, opens a custom
    // room, invites that friend (the invitation reaches the friend over chat), the friend joins and
    // both get ready; meanwhile the client sees the friend's presence; then they write to each
    // other in the chat.
    [Collection(GameHarness.Collection)]
    public class RoomAndChatTests
    {
        [Fact]
        public void AFriendInvitedOverChatJoinsTheRoomGetsReadyAndTheyChat()
        {
            using (var client = ClientSession.Boot())
            using (var friend = new Peer(client.ports))
            {
                var me = client.Profile.serverUserId;
                friend.ConnectChat();

                // The friend asks; the request reaches the client as a notification, which it accepts.
                Assert.False(friend.Post<ModelTO>("v/friend/add", new IdTO(me)).WithError());
                INotification request = null;
                Assert.True(ClientSession.RunUntil(() =>
                {
                    NotificationsManager.GetList(list => request = list.FirstOrDefault(n => n is INotificationFriendRequest r && r.GetSenderId() == friend.userId));
                    return request != null;
                }), "no friend request notification");
                var accepted = false;
                NotificationsManager.ApplyAccept(request, () => accepted = true, r => { }, false);
                Assert.True(ClientSession.RunUntil(() => accepted));
                friend.ExpectChat<NotifyFriendAcceptTO>(Type.OnNotifyFriendAccept, n => n.senderId == me);
                var friends = ClientSession.Call<IProfile[]>(cb => FriendsManager.GetFriends(cb));
                var friendProfile = friends.Single(f => f.serverUserId == friend.userId);

                // Presence: the client watches its friend, who turns busy.
                ChatOnStateList.Item presence = null;
                ChatManager.instance.RegisterOnStateChanged(friendProfile, item => presence = item);
                Assert.True(ClientSession.RunUntil(() => presence != null && presence.state == 0), "no presence of the friend");
                friend.SendChat(new ChatSetState { whereIs = 2, state = 2 });
                Assert.True(ClientSession.RunUntil(() => presence.state == 2 && presence.whereIs == 2), "the friend's new state did not arrive");

                // The host's custom room (CustomRoomComponent's parameters), the friend invited to slot 1.
                var parameters = new Matching.Parameters();
                parameters.SetMode(BRINOLIO.Database.Map.Mode.FFA);
                parameters.SetWinMode(BRINOLIO.Gameplay.Modules.Mods.ModType.Conquest);
                var created = false;
                CustomGameManager.CreateRoom(parameters, () => created = true, () => { });
                Assert.True(ClientSession.RunUntil(() => created), "no room");
                var room = CustomGameManager.GetRoom();
                room.SetMeAsHost();
                // The room component's first player count (ApplyPlayersChanged): two players, FFA, the first map that fits.
                room.matchingParameters.playersCount = 2;
                room.matchingParameters.SetMode(BRINOLIO.Database.Map.Mode.FFA);
                room.matchingParameters.mapId = MapsManager.GetMapsForMatching(2, BRINOLIO.Database.Map.Mode.FFA).First().id;
                CustomGameManager.SetDirty();
                Assert.True(ClientSession.RunUntil(() => room.matchingResult != null && room.matchingResult.mapId == 1001 && room.matchingResult.players == 2), "the room's map did not come back");
                CustomGameManager.SendInvite(friendProfile, 1);
                Assert.True(ClientSession.RunUntil(() => room.GetSlot(1).IsInviting() && room.GetSlot(1).invitedUserId == friend.userId), "the invitation is not in the room");

                var invitation = friend.ExpectChat<NotifyGameRequestTO>(Type.OnNotifyGameRequest);
                Assert.Equal(me, invitation.senderId);
                var like = friend.Post<GameCheckResponseTO>("v/game/like", new CustomGameCheckTO { roomId = invitation.roomId });
                Assert.True(like.data.isLike);
                friend.ConnectGame();
                friend.Send("Custom.Join", new Matching.Parameters { group = invitation.roomId.ToString() });
                friend.Expect("Custom.onJoin");
                Assert.True(ClientSession.RunUntil(() => room.GetSlot(1).userInfo != null && room.GetSlot(1).userInfo.id == friend.userId), "the friend is not in slot 1");

                CustomGameManager.SetReady(true);
                friend.Send("Custom.UpdateReady", "true");
                Assert.True(ClientSession.RunUntil(() => room.IsAllReady()), "not all ready");

                // Chat: the friend's line reaches the client's chat manager, and the client's reaches the friend.
                var heard = new List<ChatMsg>();
                ChatManager.instance.RegisterOnMessage(m => heard.Add(m));
                friend.SendChat(new ChatMsg { room = string.Empty, msg = "ready when you are" });
                Assert.True(ClientSession.RunUntil(() => heard.Any(m => m.senderId == friend.userId && m.msg == "ready when you are")), "the client heard nothing");
                ChatManager.instance.SendMsg(new ChatMsg { room = string.Empty, msg = "go" });
                var line = friend.ExpectChat<ChatMsg>(Type.OnMsg, m => m.senderId == me);
                Assert.Equal("go", line.msg);
                Assert.Equal(client.Profile.userName, line.sender);
            }
        }

        [Fact]
        public void APresenceWatchedAfterTheChatViewClosedStillArrives()
        {
            using (var client = ClientSession.Boot())
            using (var other = new Peer(client.ports))
            {
                other.ConnectChat();
                Assert.True(ClientSession.RunUntil(() => ChatManager.instance.IsConnected()), "the chat did not connect");

                // The chat view's close (ChatViewComponent.OnDeinit) drops the watches; a screen then watches the other player.
                ChatManager.instance.UnregisterOnStateListAll();
                ChatOnStateList.Item presence = null;
                ChatManager.instance.RegisterOnStateChanged(other.userId, item => presence = item);
                other.SendChat(new ChatSetState { whereIs = 2, state = 2 });
                Assert.True(ClientSession.RunUntil(() => presence != null && presence.state == 2, 10f), "the other player's state did not arrive");
            }
        }
    }
}
