/*
 * Button that puts the race color on its highlighted state instead of its base color.
 */
using BRINOLIO.Database;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Components
{
    public class RaceChangedHighlightedButtonComponent : RaceChangedButtonComponent
    {
        public override void OnRaceChanged( IRaceInfo info )
        {
            this.SetStateColor(ColorState.Highlighted, info.GetUIColor());
        }
    }
}
