/*
 * When the window starts showing, sets the HUD percent selector to a fixed fraction, mapping the
 * chosen enum value to 0.25, 0.5, 0.75 or 1.0.
 */
namespace BRINOLIO.GameplayTutorial.Modules
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;
    using BRINOLIO.UI.Gameplay.HUD;

    public class SetPercent : WindowModule
    {
        public enum PercentType
        {
            Percent25,
            Percent50,
            Percent75,
            Percent100
        }
        /// <summary>
        /// No default is written here, so the field starts at Percent25, the first enum member, and
        /// an unset module applies 0.25.
        /// </summary>
        public PercentType percent;

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            HUDScreen screen = Battle.current.GetRoot().hudScreen;

            switch (this.percent)
            {
                case PercentType.Percent25:
                    screen.SetPercent(0.25f);
                    break;
                case PercentType.Percent50:
                    screen.SetPercent(0.50f);
                    break;
                case PercentType.Percent75:
                    screen.SetPercent(0.75f);
                    break;
                case PercentType.Percent100:
                    screen.SetPercent(1.00f);
                    break;
            }
        }
    }
}
