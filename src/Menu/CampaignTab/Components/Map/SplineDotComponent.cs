/*
 * Blinking dot along a map spline, fading its CanvasGroup in and out.
 */
using System;
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.UI.Components;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    public class SplineDotComponent : RaceChangedImageComponent {
        public CanvasGroup canvasGroup;
        public Single duration;

        public void StartBlink() {
            // Stopping first means repeated starts never stack several alpha tweens on one group.
            this.StopBlink();

            if (TweenerGlobal.instance != null) {
                // Alpha runs 0 to 1 over duration seconds with an elastic ease, repeating and
                // reversing each cycle; the tag lets StopBlink remove it.
                TweenerGlobal.instance.addTweenAlpha(this.canvasGroup, duration, 0f, 1f).tag(this.canvasGroup).ease(ME.Ease.InOutElastic).repeat().reflect();
            }
        }

        public void StopBlink() {
            if (TweenerGlobal.instance != null) {
                TweenerGlobal.instance.removeTweens(this.canvasGroup);
            }

            // After stopping, the dot is left fully transparent.
            this.canvasGroup.alpha = 0f;
        }
    }
}
