/*
 * Text whose color follows the UI color of the local profile hero's race. The color is set before
 * showing starts, after the window opens, and on manual events carrying an IRaceInfo.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Components
{
    public class RaceChangedTextComponent : TextComponent
    {
        public override void OnShowBegin()
        {
            // The color is applied before the base show, so the text never appears in a stale
            // color.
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

            // Only IRaceInfo data changes the color.
            if ( data is IRaceInfo )
                this.OnRaceChanged( data as IRaceInfo );
        }

        public void ApplyCurrentRace()
        {
            this.OnRaceChanged( Managers.SocialUtils.GetActive().GetLocalProfile().GetHeroInfo().race );
        }

        public virtual void OnRaceChanged( IRaceInfo info )
        {
            // Only the text color changes, unlike the other race components, which call SetColor.
            this.SetTextColor( info.GetUIColor() );
        }
    }
}
