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
            }
        }
    }
}
