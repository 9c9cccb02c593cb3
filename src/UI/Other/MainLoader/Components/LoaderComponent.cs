/*
 * Turns a row of placed items into a progress bar. Each item scales up when its pixel position
 * falls inside the current progress window and scales down when it leaves it. The value callback
 * forwards every value change to SetProgress. SetProgress turns the value into a window, which is
 * a moving fixed-width window in continuous mode, passes it to every item, then forces the canvas
 * to refresh.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using System;

namespace BRINOLIO.UI.Other.MainLoader.Components
{
    public class LoaderComponent : ProgressComponent
    {
        /// <summary>
        /// Length in seconds of each item's scale tween.
        /// </summary>
        public const float ITEM_DURATION = 0.3f;
        
        [Serializable]
        public class Item
        {
            public UnityEngine.RectTransform childTransform;
            public UnityEngine.RectTransform transform;
            /// <summary>
            /// Pixel offset from the container's start. It is compared against fractions of the
            /// container width converted to pixels.
            /// </summary>
            public float position;

            /// <summary>
            /// True while the item is shown, so repeated calls inside the window do not restart its
            /// scale-up tween.
            /// </summary>
            private bool playing;

            public void SetProgress(float fullWidth, float minValue, float value, bool immediately = false)
            {
                // Example: width 200, minValue 0 and value 0.5 give the range 0 to 100 pixels, so
                // an item at 80 is shown and one at 120 is hidden.
                var valueInPix = fullWidth * value;
                var minValueInPix = fullWidth * minValue;
                if (minValueInPix <= this.position && valueInPix >= this.position)
                {
                    if (this.playing == false)
                    {
                        TweenerGlobal.instance.removeTweens(this.childTransform);
                        if (immediately == true)
                        {
                            this.childTransform.localScale = UnityEngine.Vector3.one;
                        }
                        else
                        {
                            TweenerGlobal.instance.addTweenScaleXY(this.childTransform, ITEM_DURATION, UnityEngine.Vector3.one).tag(this.childTransform).ease(ME.Ease.OutBounce);
                        }
                        this.playing = true;
                    }
                }
                else
                {
                    // The hide path runs on every call outside the window, stopping any tween and
                    // restarting the shrink each time.
                    TweenerGlobal.instance.removeTweens(this.childTransform);
                    if (immediately == true)
                    {
                        // Z stays at 1, so only the X and Y axes collapse.
                        this.childTransform.localScale = new UnityEngine.Vector3(0f, 0f, 1f);
                    }
                    else
                    {
                        TweenerGlobal.instance.addTweenScaleXY(this.childTransform, ITEM_DURATION, UnityEngine.Vector3.zero).tag(this.childTransform).ease(ME.Ease.Linear);
                    }
                    this.playing = false;
                }
            }
        }

        public Item[] items;
        private float containerWidth;
        
        public UnityEngine.Canvas canvasLayout;
        
        public override void OnInit()
        {
            base.OnInit();
            // The width is read once here, so later resizes of the container do not move the pixel
            // thresholds.
            this.containerWidth = this.GetRectTransform().sizeDelta.x;
            
            this.SetCallback(value =>
            {
                this.SetProgress(value);
            });
            
            this.SetValue(0f, true);
            
            // Called directly with immediately set, so all items start collapsed without
            // animating.
            this.SetProgress(0f, immediately: true);
            
        }

        public void SetProgress(float value, bool immediately = false)
        {
            var minValue = 0f;
            // In continuous mode the window has a fixed width instead of starting at zero. With
            // width 0.2 and value 0.6, direction 1 gives 0.4 to 0.6, while a non-positive
            // direction gives 0.6 to 0.8.
            if (this.continious == true)
            {
                if (this.GetContiniousDirection() > 0f)
                {
                    minValue = value - this.GetContiniousDirection() * this.continiousWidth;
                }
                else
                {
                    minValue = value;
                    value += this.continiousWidth;
                }
            }
            
            for (int i = 0; i < this.items.Length; ++i)
            {
                var item = this.items[i];
                item.SetProgress(this.containerWidth, minValue, value, immediately);
            }

            // Forces the layout canvas to update after the item scales change.
            CanvasUpdater.ForceUpdate(this.canvasLayout);
        }
    }
}
