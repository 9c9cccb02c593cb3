namespace BRINOLIO.Database {
    /// <summary>
    /// Which of an item's three icons to take; items fall back to the normal icon when the asked
    /// one is not set.
    /// </summary>
    public enum IconSize : byte {

        Small = 0x0,
        Normal = 0x1,
        Large = 0x2,

    }
}
