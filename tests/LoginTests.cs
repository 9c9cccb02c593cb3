using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.UI.Other.MainLoader;
using UnityEngine.UI.Windows;
using Xunit;

namespace Game.Tests
{
    // J1: the boot from the loader window, the guest sign-in by local.xml's device id, the profile.
    [Collection(ClientCollection.Collection)]
    public class LoginTests
    {
        [Fact]
        public void GuestBootsFromTheLoaderSignsInAndGetsItsProfile()
        {
            var duid = "login-" + System.Guid.NewGuid().ToString("N").Substring(0, 10);
            TempHarness.Reset(duid);
            var ports = TempHarness.Server();
            WindowSystem.GetInstance();
            WindowSystemFlow.SetStart(typeof(MainLoaderScreen));
            WindowSystemFlow.ShowStart();

            // The login screen routes on once the after-auth phase is over: a new player to the first map.
            Assert.True(TempHarness.RunUntil(() => WindowSystem.FindOpened<WaitingScreen>() != null, 60f), "the login screen did not route on");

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
