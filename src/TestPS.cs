/*
 * Emits particles on a button press, and every frame places each live particle in a row along
 * world X, 150 units apart, starting at this object's position.
 */
using UnityEngine;

public class TestPS : MonoBehaviour {

    public ParticleSystem ps;
    private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[0];

    public void Start() {
        // Sized to the system's maximum particle count so GetParticles can fill in every live
        // particle.
        this.particles = new ParticleSystem.Particle[this.ps.main.maxParticles];
    }

    public void OnGUI() {
        
        if (GUILayout.Button("Spawn")) {
            // Six single emissions, so one press adds six particles, up to the system's maximum.
            this.ps.Emit(1);
            this.ps.Emit(1);
            this.ps.Emit(1);
            this.ps.Emit(1);
            this.ps.Emit(1);
            this.ps.Emit(1);
        }
        
    }

    public void Update() {

        int particleCount = this.ps.GetParticles(particles);
        for (var i = 0; i < particleCount; ++i) {
            // Example: particle 2 is placed 300 units along X from this object's position.
            this.particles[i].position = this.transform.position + new Vector3(i * 150f, 0f, 0f);
        }
        // Writes back only the number of particles that were read.
        this.ps.SetParticles(this.particles, particleCount);

    }
    
}
