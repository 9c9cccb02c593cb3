/*
 * Shows a progress value as a row of sprite indicators. Start splits the range 0 to 1 into equal
 * slices, one per non-null renderer. SetGraveProgress gives the value to every indicator, which
 * targets full alpha once progress reaches the upper bound of its slice, and Update fades each
 * alpha toward its target. A readyProgress of 0 or more overrides the fade and sets every alpha to
 * that value.
 */
using System.Linq;
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene
{
    public class GraveyardProgressView : MonoBehaviour
    {
        /// <summary>
        /// Used as alpha change per second: 1 fades fully in one second, 2 in half a second.
        /// </summary>
        public float switchDuration = 1f;
        public SpriteRenderer[] indicators;
        private Indicator[] indicatorHandlers;
        
        private void Start()
        {
            InitInidicators();
        }

        private void InitInidicators()
        {
            // Null entries are dropped before splitting, so 4 renderers give upper bounds 0.25,
            // 0.5, 0.75 and 1.
            var list = indicators.Where(x => x != null).ToList();
            indicatorHandlers = new Indicator[list.Count];
            
            // Leaves a zero-length array, so Update and SetGraveProgress loop over nothing; both
            // rely on Start having run.
            if (list.Count == 0) return;
            
            var clampData = 1f / (float)list.Count;
            
            for (int i = 0; i < list.Count; i++)
            {
                var min = i * clampData;
                var max = (i + 1) * clampData;
                
                indicatorHandlers[i] = new Indicator(list[i], switchDuration, min, max);
            }
        }

        /// <summary>
        /// Fade state of one renderer: in ready mode its alpha comes straight from readyProgress,
        /// otherwise it moves toward 0 or 1.
        /// </summary>
        class Indicator
        {
            private readonly SpriteRenderer spriteRenderer;
            private readonly float maxValue;
            private readonly float switchDuration;
            private float currentProgress;
            
            private float targetProgress;
            private bool isReady;

            /// <summary>
            /// Only max is stored, and SetProgress compares progress with it alone.
            /// </summary>
            public Indicator(SpriteRenderer renderer, float switchDuration, float min, float max)
            {
                spriteRenderer = renderer;
                this.switchDuration = switchDuration;
                this.maxValue = max;
            }

            /// <summary>
            /// Example with three indicators, upper bounds about 0.33, 0.67 and 1, and progress
            /// 0.5: the first targets 1 and the others 0.
            /// </summary>
            public void SetProgress(float progress, float readyProgress)
            {
                if (readyProgress >= 0)
                {
                    currentProgress = Mathf.Clamp01(readyProgress);
                    isReady = true;
                }
                else
                {
                    targetProgress = progress >= maxValue ? 1 : 0;
                    isReady = false;
                }
            }

            public void Update(float deltaTime)
            {
                if (isReady == false)
                {
                    // Guards the division below and leaves the alpha as it is.
                    if (deltaTime <= 0)
                    {
                        return;
                    }
                    
                    var dif = targetProgress - currentProgress;
                    var speed = dif / deltaTime;

                    // Snaps when the gap can be closed this frame at the allowed rate, otherwise
                    // steps by deltaTime * switchDuration. Example: rate 1, delta 0.02, 0 toward 1
                    // moves to 0.02; at 0.99 the needed rate 0.5 is within 1, so it snaps to 1.
                    if (Mathf.Abs(speed) <= switchDuration)
                    {
                        currentProgress = targetProgress;
                    }
                    else
                    {
                        currentProgress += (Mathf.Sign(speed) * deltaTime) * switchDuration;
                    }
                    
                    var color = spriteRenderer.color;
                    color.a = currentProgress;
                    spriteRenderer.color = color;
                }
                else
                {
                    // Ready mode writes the clamped readyProgress as alpha on each frame.
                    var color = spriteRenderer.color;
                    color.a = currentProgress;
                    spriteRenderer.color = color;
                }
                
            }
        }

        private void Update()
        {
            for (int i = 0; i < indicatorHandlers.Length; i++)
            {
                indicatorHandlers[i].Update(Time.deltaTime);
            }
        }

        public void SetGraveProgress(float progress, float readyProgress)
        {
            for (int i = 0; i < indicatorHandlers.Length; i++)
            {
                indicatorHandlers[i].SetProgress(progress, readyProgress);
            }
        }
    }
}
