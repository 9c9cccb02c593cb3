using System;

namespace BRINOLIO.Database.Input {
    /// <summary>
    /// Input platforms, one bit each, so an entry can serve several.
    /// </summary>
    [Flags]
    public enum Platform {

        None = 0x0,
        Windows = 0x1,
        PS3 = 0x2,
        PS4 = 0x4,
        Xbox360 = 0x8,
        XboxOne = 0x10,

    }
}
