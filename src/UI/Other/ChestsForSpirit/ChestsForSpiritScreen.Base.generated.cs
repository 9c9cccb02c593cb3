/*
 * Empty container base that the chests-for-spirit screen derives from.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.ChestsForSpirit
{
    public class ChestsForSpiritScreenBase : Container
    {
    }
}
