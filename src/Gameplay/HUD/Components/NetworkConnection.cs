/*
 * Makes a connection indicator pulse while it is visible by tweening its canvas group's alpha
 * between 0 and 1, and stops the tween when hiding ends.
 */
using BRINOLIO.Managers.Multiplayer;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay.HUD.Components
{
    public class NetworkConnection : WindowComponent
    {
        public CanvasGroup canvasGroup;

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // Drops any tween left over from an earlier show so that repeated shows don't stack
            // tweens on the same alpha.
            TweenerGlobal.instance.removeTweens(this);
            TweenerGlobal.instance.addTween(this.canvasGroup, 0.5f, 0, 1).tag(this).ease(ME.Ease.InElastic).reflect().repeat().onUpdate(
				(UnityEngine.CanvasGroup obj, float value) => {
					// Guards against the canvas group having been destroyed while the repeating
					// tween still runs.
					if (obj != null)
					{
						obj.alpha = value;
					}
				}
			);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();
            TweenerGlobal.instance.removeTweens(this);
        }
    }
}
