namespace BRINOLIO.Database.Input {
    /// <summary>
    /// A game action bound to a key or pad button; the upgrade actions also travel in the upgrade
    /// RPC as a byte.
    /// </summary>
    public enum Action : byte {

        None = 0,

        LeftStick,

        Percent25,
        Percent50,
        Percent75,
        Percent100,

        SelectSlot1,
        SelectSlot2,
        SelectSlot3,
        SelectSlot4,

        SetSkill1,
        SetSkill2,
        SetSkill3,
        ActivateCurrentSkill,
        CancelCurrentSkill,

        UpgradeToNextLevel,
        ConvertToHouse,
        ConvertToTower,
        ConvertToSmithy,
        COOPGift,

        Defeat,

    }
}
