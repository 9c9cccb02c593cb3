/*
 * Keyframed animation data for sprites. Each Item points at one FSRSpriteRenderer and can drive
 * its local position, rotation and scale through per-axis curves, and its color through a
 * gradient. FSRSpriteAnimation supplies a normalized time, and Update writes the sampled values
 * straight into the renderer's fields, which the renderer reads when it draws.
 */
using UnityEngine;

namespace ME {
    public class FSRSpriteAnimationClip : MonoBehaviour {

        [System.Serializable]
        public struct Vector3Curve {

            public bool xEnabled;
            public AnimationCurve x;
            public bool yEnabled;
            public AnimationCurve y;
            public bool zEnabled;
            public AnimationCurve z;

            /// <summary>
            /// Axes with their flag off keep the matching component of defaultValue, so a curve for
            /// x alone leaves y and z unchanged.
            /// </summary>
            public Vector3 Lerp(float value, Vector3 defaultValue) {

                return new Vector3(this.xEnabled == true ? this.x.Evaluate(value) : defaultValue.x, this.yEnabled == true ? this.y.Evaluate(value) : defaultValue.y, this.zEnabled == true ? this.z.Evaluate(value) : defaultValue.z);

            }

        }

        [System.Serializable]
        public class Item {

            public FSRSpriteRenderer renderer;

            public bool positionEnabled;
            public Vector3Curve position;

            public bool rotationEnabled;
            public Vector3Curve rotation;

            public bool scaleEnabled;
            public Vector3Curve scale;

            public bool colorEnabled;
            public Gradient color;

            public Vector3 LerpPosition(float time, Vector3 defaultValue) {

                return this.position.Lerp(time, defaultValue);

            }

            public Vector3 LerpRotation(float time, Vector3 defaultValue) {

                return this.rotation.Lerp(time, defaultValue);

            }

            public Vector3 LerpScale(float time, Vector3 defaultValue) {

                return this.scale.Lerp(time, defaultValue);

            }

            public Color LerpColor(float time) {

                return this.color.Evaluate(time);

            }

            /// <summary>
            /// The current renderer values act as the defaults, so disabled channels and disabled
            /// axes keep what they already hold. Of the rotation, OnFSRRenderObject reads only z.
            /// </summary>
            public void Update(float value) {

                if (this.positionEnabled == true) this.renderer.trPosition = this.LerpPosition(value, this.renderer.trPosition);
                if (this.rotationEnabled == true) this.renderer.trRotation = this.LerpRotation(value, this.renderer.trRotation);
                if (this.scaleEnabled == true) this.renderer.trScale = this.LerpScale(value, this.renderer.trScale);
                // The color is taken entirely from the gradient, including alpha, and is not
                // blended with the previous color.
                if (this.colorEnabled == true) this.renderer.color = this.LerpColor(value);

            }

        }

        public Item[] items;
        public float time;

    }

}
