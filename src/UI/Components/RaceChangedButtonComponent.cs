/*
 * Tip button tinted with the UI color of the local profile hero's race. The color is applied
 * before showing starts, after the window opens, and on any manual event carrying an IRaceInfo.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Components
{
    public class RaceChangedButtonComponent : ButtonWithTipComponent
    {
        public override void OnShowBegin()
        {
            // The color is applied before the base show runs, so the button appears already
            // tinted.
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

            // Other manual event data passes through without a color change.
            if ( data is IRaceInfo )
                this.OnRaceChanged( data as IRaceInfo );
        }

        public void ApplyCurrentRace()
        {
            this.OnRaceChanged( Managers.SocialUtils.GetActive().GetLocalProfile().GetHeroInfo().race );
        }

        /// <summary>
        /// Subclasses replace this to tint state colors instead of the base color.
        /// </summary>
        public virtual void OnRaceChanged( IRaceInfo info )
        {
            this.SetColor( info.GetUIColor() );
        }
    }
}
