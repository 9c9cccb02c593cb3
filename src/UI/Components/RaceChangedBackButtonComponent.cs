/*
 * Back button tinted with the UI color of the local profile hero's race. The color is applied when
 * showing starts, again when the window opens, and whenever a manual event carries an IRaceInfo.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Events;

namespace BRINOLIO.UI.Components
{
    public class RaceChangedBackButtonComponent : BackButtonComponent
    {
        public override void OnShowBegin()
        {
            // The color is applied before the base show runs, so the button never appears in a
            // stale color.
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

            // Only IRaceInfo payloads recolor the button, and other event data is ignored.
            if ( data is IRaceInfo )
                this.OnRaceChanged( data as IRaceInfo );
        }

        public void ApplyCurrentRace()
        {
            this.OnRaceChanged( Managers.SocialUtils.GetActive().GetLocalProfile().GetHeroInfo().race );
        }

        /// <summary>
        /// Subclasses override this to tint a different color property.
        /// </summary>
        public virtual void OnRaceChanged( IRaceInfo info )
        {
            this.SetColor( info.GetUIColor() );
        }
    }
}
