/*
 * Empty subclass of LayoutWindowType that Container derives from, adding no members.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI
{
    public class ContainerBase : LayoutWindowType
    {
    }
}
