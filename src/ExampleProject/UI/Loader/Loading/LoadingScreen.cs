/*
 * Shows a progress bar that fills over about one second of frame time, then waits the bar's own
 * duration. After that it calls FlowFunctionReturn(false).
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;
using UnityEngine.UI.Windows.Plugins.Timeline;

namespace ExampleProject.UI.Loader.Loading {

    using System.Collections;
    using Gameplay = ExampleProject.UI.Gameplay;
	public class LoadingScreen : LoadingScreenBase {

        private ProgressComponent progress;
		
		public LoadingScreen() : base() { }

        public override void OnInit() {
            
            base.OnInit();
			
            this.progress = this.GetLayoutComponent<ProgressComponent>((byte)0);

        }

        public override void OnShowEnd() {
            
            base.OnShowEnd();
            
            // Relies on OnInit having run first, since that is where progress is set.
            this.progress.SetValue(0f, false);
            
            this.StartCoroutine(this.Loading());

        }

        private IEnumerator Loading() {

            var timer = 0f;
            // Adds each frame's deltaTime until timer reaches 1, so the last value can overshoot,
            // for example 0.98 + 0.033 = 1.013. Yielding 0 resumes on the next frame.
            while (timer < 1f) {

                timer += UnityEngine.Time.deltaTime;
                this.progress.SetValue(timer, false);
                
                yield return 0;

            }
            
            this.progress.SetValue(timer, false);
            yield return new UnityEngine.WaitForSeconds(this.progress.duration);
            
            this.FlowFunctionReturn(false);

        }

    }

}
