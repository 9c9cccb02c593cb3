// Stand-in for the ME library (ME.ParticleSystemCached): written from the game's calls; not the library's code.
using UnityEngine;

namespace ME {

    /// <summary>
    /// A particle effect whose settings (duration, loop, start lifetime and colour) are kept on the component,
    /// and whose particle systems (this object's and its children's) are found once and driven together.
    /// </summary>
    public class ParticleSystemCached : MonoBehaviour {

        public ParticleSystem[] particleSystems;
        public float duration = 1f;
        public bool loop;
        public float startLifeTime = 1f;
        [SerializeField] private Color _startColor = Color.white;
        public float alpha = 1f;

        private bool pausedBySelf;

        public Color startColor {
            get { return this._startColor; }
            set { this._startColor = value; }
        }

        private ParticleSystem[] GetSystems() {
            if (this.particleSystems == null || this.particleSystems.Length == 0) {
                this.particleSystems = this.GetComponentsInChildren<ParticleSystem>(true);
            }
            return this.particleSystems;
        }

        public void Play(bool bySelf = false) {
            this.pausedBySelf = false;
            foreach (var ps in this.GetSystems()) {
                if (ps != null) ps.Play(false);
            }
        }

        /// <summary>Stops emitting (the particles alive die out); immediately also removes the particles alive.</summary>
        public void Stop(bool bySelf = false, float duration = 0f, bool immediately = false) {
            foreach (var ps in this.GetSystems()) {
                if (ps == null) continue;
                ps.Stop(false, immediately == true ? ParticleSystemStopBehavior.StopEmittingAndClear : ParticleSystemStopBehavior.StopEmitting);
            }
        }

        public void Pause(bool bySelf = false) {
            this.pausedBySelf = bySelf;
            foreach (var ps in this.GetSystems()) {
                if (ps != null) ps.Pause(false);
            }
        }

        /// <summary>Puts the effect at the given time of its run.</summary>
        public void Rewind(float time, bool bySelf = false, bool immediately = false) {
            foreach (var ps in this.GetSystems()) {
                if (ps != null) ps.Simulate(time, false, true);
            }
        }

        public void SetAlpha(float alpha) {
            this.alpha = alpha;
        }

        public void SetStartColor(Color color, bool withChildren) {
            this.startColor = color;
        }

    }

}
