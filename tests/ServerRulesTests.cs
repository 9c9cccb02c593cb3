using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using Xunit;

namespace Game.Tests
{
    // The server's rules the jobs rest on, each met through the client's own calls where it has one.
    [Collection(GameHarness.Collection)]
    public class ServerRulesTests
    {
        [Fact]
        public void AForgedTokenIsRefusedAndTheClientDropsItsSession()
        {
            using (var client = ClientSession.Boot())
            {
                NetworkManager.instance.connector.SetToken("forged");
                var answer = ClientSession.Call<ResponseData<ProfileResponseTO>>(NetworkManager.GetProfile);
                Assert.Equal(ErrorCode.NOT_AUTHORIZED, answer.error.code);
                Assert.False(NetworkManager.instance.connector.IsConnected());

                // The game server takes no forged token either.
                var peer = new Peer(client.ports);
                peer.token = "forged";
                peer.ConnectGame("Disconnected");
                peer.Dispose();
            }
        }

        [Fact]
        public void AnEmailSignInKeepsItsPasswordHash()
        {
            using (var client = ClientSession.Boot())
            {
                var email = "player" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.test";
                var first = ClientSession.Call<ResponseData<AuthResponseTO>>(cb => NetworkManager.Auth(email, "correct horse", cb));
                Assert.False(first.WithError());
                var wrong = ClientSession.Call<ResponseData<AuthResponseTO>>(cb => NetworkManager.Auth(email, "wrong horse", cb));
                Assert.Equal(ErrorCode.WRONG_AUTH, wrong.error.code);
                var again = ClientSession.Call<ResponseData<AuthResponseTO>>(cb => NetworkManager.Auth(" " + email.ToUpperInvariant() + " ", "correct horse", cb));
                Assert.Equal(first.data.userId, again.data.userId);
                Assert.Equal(first.data.userId, client.Profile.serverUserId);
            }
        }
    }
}
