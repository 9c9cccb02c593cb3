/*
 * A text component with no behaviour beyond its base class.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Gameplay.HUD.Components
{
    public class TimeComponent : TextComponent
    {
        
    }
}
