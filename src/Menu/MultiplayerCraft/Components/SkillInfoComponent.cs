/*
 * Declares an empty window component with no behaviour beyond its base class.
 */
using BRINOLIO.Managers;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.MultiplayerCraft.Components
{
    public class SkillInfoComponent : WindowComponent
    {
    }
}
