/*
 * Empty screen for the second display, adding no members to its container base.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.EmptyScreenSecondDisplay
{
    public class EmptyScreenSecondDisplayScreen : EmptyScreenSecondDisplayScreenBase
    {
    }
}
