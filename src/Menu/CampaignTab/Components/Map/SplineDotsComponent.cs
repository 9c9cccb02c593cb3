/*
 * Places evenly spaced dot components along a spline built from a list of 2D points, keeps them
 * hidden, and reveals them either all at once or one after another with fade and scale tweens.
 * Generate must run before ShowPoints. Clear, which deinit also calls, removes this component's
 * tween group and recycles every spawned dot.
 */
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using System.Collections.Generic;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    using BRINOLIO.Gameplay.Modules.Routes;

    public class SplineDotsComponent : WindowComponent {

        [Header("Spline Dots Component")]
        public PointComponent from;
        public PointComponent to;
        public Vector2[] points;
        public Spline spline;
        
        public SplineDotComponent pointSource;
        public float distanceBetweenPoints = 50f;

        private List<SplineDotComponent> items = new List<SplineDotComponent>();

        public void Generate() {
            
            // The spline is rebuilt from points on each call, and Recalculate has to run before
            // its length is read in the loop below.
            this.spline = new Spline(1);
            this.spline.SetPoints(this.points);
            this.spline.Recalculate();

            // Dots from an earlier Generate are recycled first, so repeated calls replace the dots
            // instead of adding more.
            this.Clear();

            // The first dot sits one spacing in, and the strict comparison leaves out the end. For
            // a length of 180 and a spacing of 50, dots land at 50, 100 and 150.
            var distance = this.distanceBetweenPoints;
            while (distance < this.spline.length) {

                var pos = this.spline.InterpolateByDistance(distance, 0f, 0, true, false);
                var item = this.pointSource.Spawn();
                item.SetParent(this, true, true);
                item.SetTransformAs(this.pointSource);
                item.GetRectTransform().anchoredPosition = pos;
                
                // Dots start hidden so that ShowPoints controls when they appear.
                item.gameObject.SetActive(false);
                this.items.Add(item);
                
                this.RegisterSubComponent(item);

                distance += this.distanceBetweenPoints;

            }
            
        }

        public override void OnDeinit(System.Action callback) {

            base.OnDeinit(callback);
            
            this.Clear();
            
        }

        public void Clear() {

            if (TweenerGlobal.instance != null) {
                // This removes pending tweens tagged with this component in ShowPoints, so a
                // reveal does not fire on a recycled dot.
                TweenerGlobal.instance.removeGroup(this);
            }

            for (int i = 0; i < this.items.Count; ++i) {

                if (this.items[i] != null) {
                    this.items[i].StopBlink();
                    this.items[i].Recycle();
                }

            }
            this.items.Clear();

        }

        public void ShowPoints(float time) {

            // A zero time shows every dot at once and starts its blinking immediately.
            if (time == 0f) {

                for (int i = 0; i < this.items.Count; ++i) {

                    var item = this.items[i];
                    item.StartBlink();
                    item.gameObject.SetActive(true);

                }
                return;
            }

            // Start times are staggered evenly. For a time of 2 and 4 dots, the delays are 0, 0.5,
            // 1 and 1.5, and each tween lasts 0.5.
            var delta = time / this.items.Count;
            float delay = 0f;
            float itemTime = 0.5f;
            for (var i = 0; i < this.items.Count; ++i) {

                var item = this.items[i];
                item.gameObject.SetActive(false);
                var image = item.GetImageSource();
                TweenerGlobal.instance.addTweenAlpha(image, itemTime, 0f, 1f).delay(delay).onBegin(obj => obj.gameObject.SetActive(true)).tag(image, this);
                // Blinking starts only once the scale-down tween finishes.
                TweenerGlobal.instance.addTweenScaleXY(item.transform, itemTime, Vector3.one * 2f, Vector3.one).delay(delay).onBegin(obj => obj.gameObject.SetActive(true)).tag(image, this).onComplete(() => { item.StartBlink(); });
                delay += delta;

            }
            
        }

    }

}
