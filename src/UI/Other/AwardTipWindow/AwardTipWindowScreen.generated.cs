/*
 * Award tip window screen adding no members to its container base.
 */
using UnityEngine;
using BRINOLIO.Database;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.AwardTipWindow
{
    public class AwardTipWindowScreen : AwardTipWindowScreenBase
    {
    }
}
