using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.BattlePreparing.Waiting;
using UnityEngine.UI.Windows;
using Xunit;

namespace Game.Tests
{
    // J1: the boot from the loader window, the guest sign-in by local.xml's device id, the profile.
    [Collection(GameHarness.Collection)]
    public class LoginTests
    {
        [Fact]
        public void GuestBootsFromTheLoaderSignsInAndGetsItsProfile()
        {
            var duid = "login-" + System.Guid.NewGuid().ToString("N").Substring(0, 10);
            var game = ClientSession.NewRun(duid);
            var ports = game.Server;
            game.ShowStart(GameHarness.GameStart);

            // The login screen routes on once the after-auth phase is over: a new player to the first map.
            Assert.True(game.RunUntil(() => WindowSystem.FindOpened<WaitingScreen>() != null, 120f), "the login screen did not route on; shown: " + GameHarness.Screen());

            ServerStandIn.User user;
            lock (ServerStandIn.State.Gate) user = ServerStandIn.State.users.Values.Single(u => u.duid == duid);
            var profile = SocialUtils.GetActive().GetLocalProfile(0);
            Assert.Equal(user.id, profile.serverUserId);
            Assert.Equal(user.name, profile.userName);
            Assert.Equal(user.gold, profile.resources.gold);
            Assert.Equal(ports.game, UsersManager.instance.GetGamePort());
            Assert.True(ChatManager.instance.IsConnected());

            // A profile call after sign-in: the name the username screen saves comes back in the profile.
            var saved = ClientSession.Call<ResponseData<ProfileNameResponseTO>>(cb => NetworkManager.SaveName("Wanderer" + user.id, false, cb));
            Assert.False(saved.WithError());
            var again = ClientSession.Call<ResponseData<ProfileResponseTO>>(NetworkManager.GetProfile);
            Assert.Equal("Wanderer" + user.id, again.data.name);
            Assert.False(again.data.nameIsDefault);
        }
    }
}
