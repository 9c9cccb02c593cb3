namespace BRINOLIO.Managers {

/// <summary>
/// Bot difficulty. The values run from 0 with no gaps: AIManager keeps one bucket per value, and
/// the campaign counts a level's value as its stars (Easy 1 ... Expert 4). Any (0) means every
/// level; Default is the rating match's own choice.
/// </summary>
public enum AIComplexity : byte {

    Any = 0,
    Easy = 1,
    Normal = 2,
    Hard = 3,
    Expert = 4,
    Default = 5,

}

}
