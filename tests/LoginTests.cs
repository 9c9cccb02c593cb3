using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using Xunit;

namespace Game.Tests
{
    // J1: the guest sign-in by local.xml's device id as the login screen makes it, the profile the
    // server keeps for that guest, the hosts the auth answer names, and a profile call.
    [Collection(GameHarness.Collection)]
    public class LoginTests
    {
        [Fact]
        public void AGuestSignsInGetsItsServerProfileAndRenamesItself()
        {
            using (var client = ClientSession.Boot())
            {
                ServerStandIn.User user;
                lock (ServerStandIn.State.Gate) user = ServerStandIn.State.users.Values.Single(u => u.duid == client.duid);
                var profile = client.Profile;
                Assert.Equal(user.id, profile.serverUserId);
                Assert.Equal(user.name, profile.userName);
                Assert.Equal(user.gold, profile.resources.gold);
                Assert.Equal(user.heroClientId, profile.heroClientId);
                Assert.Equal(client.ports.game, UsersManager.instance.GetGamePort());
                Assert.True(ChatManager.instance.IsConnected());

                // The username screen's call: the new name comes back with the profile.
                var saved = ClientSession.Call<ResponseData<ProfileNameResponseTO>>(cb => NetworkManager.SaveName("Wanderer" + user.id, false, cb));
                Assert.False(saved.WithError());
                var again = ClientSession.Call<ResponseData<ProfileResponseTO>>(NetworkManager.GetProfile);
                Assert.Equal("Wanderer" + user.id, again.data.name);
                Assert.False(again.data.nameIsDefault);
            }
        }
    }
}
