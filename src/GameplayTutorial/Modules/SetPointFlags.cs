/*
 * When the window starts showing, enables or disables the chosen AllowType flags on every point in
 * points. Each point is looked up by index through the battle's gameplay, and flagState decides
 * which of the two calls is made.
 */
namespace BRINOLIO.GameplayTutorial.Modules
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay;

    public class SetPointFlags : WindowModule
    {
        public enum FlagState
        {
            Enabled,
            Disabled
        }

        public int[] points;
        public FlagState flagState = FlagState.Enabled;

        /// <summary>
        /// The field is edited as a bit mask, so several AllowType flags can be combined and
        /// applied together in one call.
        /// </summary>
        [BitMaskAttribute(typeof(PointInfo.AllowType))]
        public PointInfo.AllowType allowType;

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            var gameplay = Battle.current.gameplay;

            for (int i = 0; i < this.points.Length; i++)
            {
                var point = gameplay.GetPointInfo(this.points[i]);

                switch (this.flagState)
                {
                    case FlagState.Enabled:
                        point.EnableAllowFlags(this.allowType);
                        break;
                    case FlagState.Disabled:
                        point.DisableAllowFlags(this.allowType);
                        break;
                }
            }
        }
    }
}
