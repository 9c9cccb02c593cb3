/*
 * Loops an FSRSpriteAnimationClip: the engine calls OnFSRUpdate every frame, and the normalized
 * time is passed to each clip item. The component registers with its engine while it is enabled.
 */
using UnityEngine;

namespace ME {
    [ExecuteInEditMode]
    public class FSRSpriteAnimation : MonoBehaviour {

        public FSREngineRenderer engineRenderer;
        public FSRSpriteAnimationClip clip;
        [Range(0f, 1f)]
        public float animationTime;

        public void OnFSRUpdate(float deltaTime) {
            var time = this.clip.time;
            // The time advances by the frame's fraction of the clip length. With a 2 s clip, a 0.5
            // s frame adds 0.25, and 0.9 becomes 1.15, which wraps to 0.15. Only one 1 is
            // subtracted per call, so a step longer than the whole clip leaves the value at or
            // above 1.
            this.animationTime += deltaTime / time;
            if (this.animationTime >= 1f) this.animationTime -= 1f;
            var cnt = this.clip.items.Length;
            for (int i = 0; i < cnt; ++i) this.clip.items[i].Update(this.animationTime);
        }

        public void OnEnable() {

            this.engineRenderer.Register(this);

        }

        public void OnDisable() {

            this.engineRenderer.Unregister(this);

        }

    }

}
