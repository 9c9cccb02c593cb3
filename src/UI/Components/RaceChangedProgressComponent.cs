/*
 * Progress bar colored with the UI color of the local profile hero's race. The color is applied
 * before showing starts, after the window opens, and on any manual event carrying an IRaceInfo.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Components
{
    public class RaceChangedProgressComponent : ProgressComponent
    {
        public override void OnShowBegin()
        {
            // The color is set before the base show, so the bar appears already tinted.
            this.ApplyCurrentRace();

            base.OnShowBegin();
        }

        public override void OnWindowOpen()
        {
            base.OnWindowOpen();

            this.ApplyCurrentRace();
        }

        public override void OnManualEvent<T>( T data )
        {
            base.OnManualEvent( data );

            // Other manual event data leaves the color as it is.
            if ( data is IRaceInfo )
                this.OnRaceChanged( data as IRaceInfo );
        }

        public void ApplyCurrentRace()
        {
            this.OnRaceChanged( Managers.SocialUtils.GetActive().GetLocalProfile().GetHeroInfo().race );
        }

        /// <summary>
        /// Subclasses can override this to color something other than the bar.
        /// </summary>
        public virtual void OnRaceChanged( IRaceInfo info )
        {
            this.SetColor( info.GetUIColor() );
        }
    }
}
