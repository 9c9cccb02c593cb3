/*
 * Startup loader. On init it assigns a random user id and opens the user-info screen. On show it
 * fills a progress bar over about one second of frame time, waits the bar's duration, then calls
 * FlowHideABTest(null, null).
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Timeline;
using UnityEngine.UI.Windows.Types;
using System.Collections;
using UnityEngine;
using ExampleProject.UI.Gameplay.GameplayView;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.UserInfo;
using Gameplay = ExampleProject.UI.Gameplay;

namespace ExampleProject.UI.Other.MainLoader {

    public class MainLoaderScreen : MainLoaderScreenBase {

        private ProgressComponent progress;
        public WindowBase userInfo;

        public MainLoaderScreen() : base() { }

        public override void OnInit() {

            base.OnInit();

            this.progress = this.GetLayoutComponent<ProgressComponent>((byte)0);
            
            // Range with int arguments excludes the upper bound, so the id is one of 0 to 499.
            User.instance.id = ((UnityEngine.Random.Range(0, 500)));

            // The window returned by FlowUserInfo is kept in the public userInfo field.
            this.userInfo = this.FlowUserInfo();

        }
        
        public override void OnShowEnd() {
            
            base.OnShowEnd();
            
            this.progress.SetValue(0f, false);

            this.StartCoroutine(this.Loading());

        }

        private IEnumerator Loading() {

            var timer = 0f;

            // Same frame-time fill as the loading screen, so the value after the loop can slightly
            // exceed 1.
            while (timer < 1f) {

                timer += UnityEngine.Time.deltaTime;
                this.progress.SetValue(timer, false);
                
                yield return 0;

            }
            
            this.progress.SetValue(timer, false);

            yield return new UnityEngine.WaitForSeconds(this.progress.duration);

            this.FlowHideABTest(null, null);

        }

    }

}
