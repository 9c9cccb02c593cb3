using UnityEngine;

namespace BRINOLIO.Database {

    /// <summary>
    /// Holds the particle systems listed under ghostParticles.
    /// </summary>
    public class DeathParticleInfo : MonoBehaviour {

        public ParticleSystem[] ghostParticles;

    }
}
