namespace BRINOLIO.Database.Input {
    /// <summary>
    /// Input context of the battle, which decides what keys and pad buttons do. None is unset;
    /// Default (also written game) is the plain battle, the others are entered from it.
    /// </summary>
    public enum Mode {

        None = 0,
        Default,
        UseSkill,
        SkillsPanel,
        UnitsMove,
        UpgradeMenu,

        game = Default,

    }
}
