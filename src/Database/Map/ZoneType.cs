using System;

namespace BRINOLIO.Database.Map
{
    /// <summary>
    /// Kinds of map zone, one bit each as the zone editor sets them: 1 blind, 2 slowdown, 4 toad,
    /// 8/16/32/64 skill zones 1 to 4. A route segment has the flags both its ends share.
    /// Void is the blind zone seen by tower aiming (no shot lands there), and the slowdown bit is
    /// also read as SlowDown by splines and TowerSlowdown by coverage. Unknown is a new spline point
    /// not scanned yet: every bit, so its segments take the flags of the neighbouring point.
    /// </summary>
    [Flags]
    public enum ZoneType : byte
    {
        None = 0x0,
        BlindZone = 0x1,
        Slowdown = 0x2,
        Toad = 0x4,
        SkillZone1 = 0x8,
        SkillZone2 = 0x10,
        SkillZone3 = 0x20,
        SkillZone4 = 0x40,

        Void = BlindZone,
        SlowDown = Slowdown,
        TowerSlowdown = Slowdown,

        Unknown = 0xFF,
    }
}
