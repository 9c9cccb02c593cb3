using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.User;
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

        [Fact]
        public void AStoreReceiptIsRefused()
        {
            using (var client = ClientSession.Boot())
            using (var peer = new Peer(client.ports))
            {
                var gems = peer.Post<ProfileResponseTO>("v/profile/get", null).data.gems;
                var receipt = peer.Post<PurchaseResultTO>("v/market/receipt", new ReceiptTO { method = "android", unityId = "gems_large", storeId = "gems_large", receiptData = "{}", transactionId = "t1" });
                Assert.True(receipt.WithError());
                Assert.Equal(gems, peer.Post<ProfileResponseTO>("v/profile/get", null).data.gems);
                var shop = ClientSession.Call<ResponseData<UserShopTO>>(NetworkManager.GetMyPurchases);
                Assert.DoesNotContain(shop.data.purchases, p => p.purchased);
            }
        }

        [Fact]
        public void ANormalUserIsNoAdminAndAnAdminOnlyCallIsRefused()
        {
            using (var client = ClientSession.Boot())
            using (var peer = new Peer(client.ports))
            {
                Assert.False(client.Profile.HasFlag(UserFlags.Admin));
                var notify = peer.Post<ModelTO>("v/admin/notify", new ServerStandIn.AdminNotify { userId = client.Profile.serverUserId, action = "p status" });
                Assert.Equal(ErrorCode.NOT_AVAILABLE, notify.error.code);
            }
        }

        [Fact]
        public void ARealMatchSpendsOneEnergy()
        {
            using (var client = ClientSession.Boot())
            using (var peer = new Peer(client.ports))
            {
                var before = client.Profile.energy;
                MatchTests.PlayRatingMatch(client, peer);
                var after = ClientSession.Call<ResponseData<ProfileResponseTO>>(NetworkManager.GetProfile).data;
                Assert.Equal(before - 1, after.energy);
                Assert.True(after.energySec > 0);
            }
        }

        [Fact]
        public void AnEnergySkillUsedInARealMatchSpendsAHeroChargeAndARevertedUseGivesItBack()
        {
            using (var client = ClientSession.Boot())
            using (var peer = new Peer(client.ports))
            {
                var hero = client.Profile.heroClientId;
                var before = client.Profile.GetHeroItem().charges.count;
                // What SkillsModule reports during the battle: two uses, the second undone by a rollback.
                MatchTests.PlayRatingMatch(peer, during: () =>
                {
                    MultiplayerManager.OnSkillUsed(null, 40, 0);
                    MultiplayerManager.OnSkillUsed(null, 52, 1);
                    MultiplayerManager.OnSkillReverted(null, 52, 1);
                });
                var after = ClientSession.Call<ResponseData<ProfileResponseTO>>(NetworkManager.GetProfile).data;
                Assert.Equal(before - 1, after.heroes.Single(h => h.clientId == hero).charges.count);
            }
        }
    }
}
