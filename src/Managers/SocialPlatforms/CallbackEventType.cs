/*
 * Bit values naming which part of a profile changed, used as the event key for the profile
 * callbacks in IProfile. Each member is a distinct power of two, from 0x01 to 0x2000000, so values
 * can be combined with bitwise OR.
 */
namespace BRINOLIO.Managers.SocialPlatforms {

    /// <summary>
    /// The underlying type is uint, and the highest member uses bit 25, so bits 26 to 31 are free
    /// for new members.
    /// </summary>
    public enum CallbackEventType : uint {

        AvatarChanged = 0x01,
        AvatarBorderChanged = 0x02,
        ExperienceChanged = 0x04,
        LeagueChanged = 0x08,
        StateChanged = 0x10,
        ResourcesChanged = 0x20,
        NameChanged = 0x40,
        EnergyChanged = 0x80,
        HeroChanged = 0x100,
        HeroBought = 0x200,
        HeroChargeChanged = 0x400,
        HeroChargeTimeChanged = 0x800,
        HeroLevelChanged = 0x1000,
        HeroCardsChanged = 0x2000,
        ChestsChanged = 0x4000,
        ChestsTimeChanged = 0x8000,
        SkinChanged = 0x10000,
        SkinBuildingChanged = 0x20000,
        ThingChanged = 0x40000,
        SocialsChanged = 0x80000,
        ThingAdd = 0x100000,
        InventoryChanged = 0x200000,
        BinDataChanged = 0x400000,
        ShopChanged = 0x800000,
        TestVariantChanged = 0x1000000,
        HeroSoulsChanged = 0x2000000,

    } // CallbackEventType

}
