using System;

namespace BRINOLIO.Database.Map
{
    /// <summary>
    /// Game mode of a match and the modes a map allows, as flags: a map with Any allows both FFA
    /// and COOP. None (also written Default) is no mode chosen yet, so filters on it pass every map.
    /// Custom marks the cards of a custom room, which is no map mode (Any does not hold it).
    /// </summary>
    [Flags]
    public enum Mode : byte
    {
        None = 0x0,
        Default = None,
        FFA = 0x1,
        COOP = 0x2,
        Any = FFA | COOP,
        Custom = 0x4,
    }
}
