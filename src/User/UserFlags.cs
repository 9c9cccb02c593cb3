/*
 * Bit values for user features: RateUs, Admin, four campaign episodes, EnergyUnlim, Gold and
 * Royal. Each non-zero member is one distinct bit.
 */
namespace BRINOLIO.User {
    public enum UserFlags {

        None = 0x00,
        RateUs = 0x01,
        Admin = 0x02,
        
        CampaignEpisode1 = 0x04,
        CampaignEpisode2 = 0x08,
        CampaignEpisode3 = 0x10,
        CampaignEpisode4 = 0x20,
        
        EnergyUnlim = 0x40,
        
        Gold = 0x80,
        Royal = 0x100,

    } // UserFlags

}
