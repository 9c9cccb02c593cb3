/*
 * Groups the four ProductTO subclasses into typed arrays alongside an integer version.
 */
namespace BRINOLIO.ServerApi
{
    public class ShopTO : ModelTO
    {
        public int version;
        public ProductGemsTO[] gemsItems;
        public ProductCampaignTO[] campaignItems;
        public ProductAvatarBorderTO[] avatarBorders;
        public ProductStarterPackTO[] starterPacks;
    }
}
