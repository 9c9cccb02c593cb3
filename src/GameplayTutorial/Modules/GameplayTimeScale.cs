/*
 * When the window starts showing, changes the battle's gameplay time scale to targetTimeScale. A
 * duration of zero or less applies it at once; a positive duration tweens it from the current
 * scale over that many seconds.
 */
namespace BRINOLIO.GameplayTutorial.Modules
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules;

    public class GameplayTimeScale : WindowModule
    {
        public float targetTimeScale = 1.0f;
        public float switchScaleDuration = 0.3f;

        /// <summary>
        /// A private tag object lets removeTweens cancel only this module's time-scale tween.
        /// </summary>
        private readonly object tweenerTag = new object();

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // A tween left from an earlier show is stopped, so two tweens never write the scale at
            // the same time.
            TweenerGlobal.instance.removeTweens(this.tweenerTag);

            if (this.switchScaleDuration <= 0.0f)
            {
                Battle.current.SetTimeScale(ModuleBase.ModuleGroup.Gameplay, this.targetTimeScale);
            }
            else
            {
                float startTimeScale = Battle.current.GetTimeScale(ModuleBase.ModuleGroup.Gameplay);
                TweenerGlobal.instance.addTween(this, this.switchScaleDuration, startTimeScale, this.targetTimeScale).tag(this.tweenerTag).onUpdate((obj, s) =>
                {
                    Battle.current.SetTimeScale(ModuleBase.ModuleGroup.Gameplay, s);
                });
            }
        }
    }
}
