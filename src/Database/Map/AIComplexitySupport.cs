using System;

namespace BRINOLIO.Database.Map
{
    /// <summary>
    /// Bot difficulties a campaign map can be played at, one bit each in the order of AIComplexity
    /// (Easy 1, Normal 2, Hard 4, Expert 8). With None or only Easy the difficulty chooser is hidden.
    /// </summary>
    [Flags]
    public enum AIComplexitySupport : byte
    {
        None = 0x0,
        Easy = 0x1,
        Normal = 0x2,
        Hard = 0x4,
        Expert = 0x8,
        All = Easy | Normal | Hard | Expert,
    }
}
