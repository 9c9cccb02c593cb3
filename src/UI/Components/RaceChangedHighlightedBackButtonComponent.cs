/*
 * Back button whose race color goes only to its highlighted state, leaving the base color
 * untouched.
 */
using BRINOLIO.Database;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Events;

namespace BRINOLIO.UI.Components
{
    public class RaceChangedHighlightedBackButtonComponent : RaceChangedBackButtonComponent
    {
        public override void OnRaceChanged( IRaceInfo info )
        {
            this.SetStateColor(ColorState.Highlighted, info.GetUIColor());
        }
    }
}
