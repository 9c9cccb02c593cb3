/*
 * Image tinted with the UI color of the local profile hero's race. The tint is applied before
 * showing starts, after the window opens, and on manual events carrying an IRaceInfo.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.UI.Components
{
    public class RaceChangedImageComponent : UnityEngine.UI.Windows.Components.ImageComponent
    {
        public override void OnShowBegin()
        {
            // Tinting before the base show keeps the image from appearing in a stale color.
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

            // Only IRaceInfo data triggers a recolor.
            if ( data is IRaceInfo )
                this.OnRaceChanged( data as IRaceInfo );
        }

        public void ApplyCurrentRace()
        {
            this.OnRaceChanged( Managers.SocialUtils.GetActive().GetLocalProfile().GetHeroInfo().race );
        }

        /// <summary>
        /// Virtual, so subclasses can change what the race color is applied to.
        /// </summary>
        public virtual void OnRaceChanged( IRaceInfo info )
        {
            this.SetColor( info.GetUIColor() );
        }
    }
}
