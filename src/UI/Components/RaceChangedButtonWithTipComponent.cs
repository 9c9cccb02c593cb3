/*
 * Generic tip button for any TipWindowType that takes its color from the UI color of the local
 * profile hero's race. The color is applied before showing starts, after the window opens, and on
 * manual events carrying an IRaceInfo.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Components
{
    public class RaceChangedButtonWithTipComponent<T> : ButtonWithTipComponent<T> where T : TipWindowType
    {
        /// <summary>
        /// Overridden with an empty body, so the base handling of the tip window parameters never
        /// runs.
        /// </summary>
        public override void OnParametersPass( T window )
        {
        }

        public override void OnShowBegin()
        {
            // The color is applied before the base show, so the button starts out tinted.
            this.ApplyCurrentRace();

            base.OnShowBegin();
        }

        public override void OnWindowOpen()
        {
            base.OnWindowOpen();

            this.ApplyCurrentRace();
        }

        public override void OnManualEvent< TData >( TData data )
        {
            base.OnManualEvent( data );

            // Event data that isn't an IRaceInfo leaves the color unchanged.
            if ( data is IRaceInfo)
                this.OnRaceChanged(data as IRaceInfo );
        }

        public void ApplyCurrentRace()
        {
            this.OnRaceChanged( Managers.SocialUtils.GetActive().GetLocalProfile().GetHeroInfo().race );
        }

        /// <summary>
        /// Virtual, so subclasses can choose which color the race sets.
        /// </summary>
        public virtual void OnRaceChanged( IRaceInfo info )
        {
            this.SetColor( info.GetUIColor() );
        }
    }
}
