namespace BRINOLIO.Database {
using System;

/// <summary>
/// Menu tabs that stay locked until an award unlocks them, one bit a tab; None is never locked.
/// </summary>
[Flags]
public enum AwardsMenuLock {

    None = 0x0,

}

}
