/*
 * Plays a two-stage open animation on a button. First the canvas is raised two sorting orders, and
 * the button moves to the anchored origin while growing to 1.2 scale over duration1. Then it spins
 * 180 degrees about Y while growing to 2x and fading out over duration. onReady fires between the
 * two stages, and onComplete fires once, halfway through the second stage. At the end, position,
 * rotation, scale, alpha and sorting order are restored, so the button returns to its starting
 * look.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Components {
    public class AnimatedButtonComponent : ButtonComponent {
        public CanvasGroup canvasGroup;
        public new Canvas canvas;
        /// <summary>
        /// easeType1 and duration1 drive the first stage; easeType and duration drive the second.
        /// </summary>
        public ME.Ease.Type easeType1 = ME.Ease.Type.InOutBack;
        public float duration1 = 2f;
        public ME.Ease.Type easeType = ME.Ease.Type.InOutBack;
        public float duration = 1f;
        
        public void ShowOpenAnimation(Action onReady, Action onComplete) {
            var rect = this.GetRectTransform();
            this.canvasGroup.alpha = 1f;
            this.canvas.sortingOrder += 2;
            var startPosition = rect.anchoredPosition;
            var startScale = rect.localScale;
            var endPosition = Vector2.zero;
            var endScale = Vector3.one * 1.2f;

            // Removes running tweens tagged with this button, so a repeated call does not run
            // alongside an earlier animation; both stages use this tag.
            TweenerGlobal.instance.removeTweens(this);
            TweenerGlobal.instance.addTween(rect, duration1, 0f, 1f)
                         .tag(this)
                         .ease(ME.Ease.GetByType(this.easeType1))
                         .onUpdate((item, value) => {
                             // Unity reports a destroyed component as null, so updates stop once
                             // the button is destroyed.
                             if (this == null) {
                                 return;
                             }

                             item.anchoredPosition = Vector2.Lerp(startPosition, endPosition, value);
                             item.localScale = Vector3.Lerp(startScale, endScale, value);
                         })
                         .onComplete(() => {
                             if (onReady != null) {
                                 onReady();
                             }

                             this.canvasGroup.alpha = 1f;
                             // Read after the first stage has ended, so the second stage grows
                             // from about 1.2 up to 2.
                             var scaleStart = rect.localScale;
                             TweenerGlobal.instance.addTween(rect, this.duration, 0f, 1f)
                                          .tag(this)
                                          .ease(ME.Ease.GetByType(this.easeType))
                                          .onUpdate((item, value) => {
                                              if (this == null) {
                                                  return;
                                              }

                                              if (value >= 0.5f) {
                                                  if (onComplete != null) {
                                                      onComplete();
                                                  }

                                                  // Cleared so the callback runs once rather than on
                                                  // every later frame where value is at or above 0.5.
                                                  onComplete = null;
                                              }

                                              item.localEulerAngles = new Vector3(0f, value * 180f, 0f);
                                              item.localScale = Vector3.Lerp(scaleStart, Vector3.one * 2f, value);
                                              this.canvasGroup.alpha = 1f - value;
                                          })
                                          .onComplete(() => {
                                              rect.anchoredPosition = startPosition;
                                              rect.localRotation = Quaternion.identity;
                                              rect.localScale = Vector3.one;
                                              this.canvasGroup.alpha = 1f;
                                              this.canvas.sortingOrder -= 2;
                                          });
                         });
        }
    }
}
