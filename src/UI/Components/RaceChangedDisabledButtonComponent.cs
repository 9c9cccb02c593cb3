/*
 * Race-tinted button that recolors only its disabled state, for the image, the label or both, as
 * chosen by a flag mask.
 */
using BRINOLIO.Database;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Components
{
    public class RaceChangedDisabledButtonComponent : RaceChangedButtonComponent
    {
        /// <summary>
        /// The flags combine, so Both has the value 3.
        /// </summary>
        public enum Change : byte
        {
            None,
            ImageState = 1 << 0,
            LabelState = 1 << 1,

            Both = ImageState | LabelState
        }

        [BitMask(typeof(Change))]
        public Change changeAffected = Change.Both;

        public override void OnRaceChanged( IRaceInfo info )
        {
            // With changeAffected set to LabelState (2), 1 & 2 is 0 and the image is skipped,
            // while 2 & 2 sets the label; None changes nothing.
            if ( (Change.ImageState & this.changeAffected) != 0 )
                this.SetStateColor(ColorState.Disabled, info.GetUIColor());

            if ((Change.LabelState & this.changeAffected) != 0)
                this.SetLabelStateColor(ColorState.Disabled, info.GetUIColor());
        }
    }
}
