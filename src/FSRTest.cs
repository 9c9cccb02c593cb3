/*
 * Load test for the sprite engine: Start sizes the engine for count sprites, then every frame
 * Update queues count sprites at random points in a 10 by 10 square, each with a random angle.
 */
using UnityEngine;

public class FSRTest : MonoBehaviour {

    public Sprite sprite;
    public ME.FSREngineRenderer engine;
    public uint count = 1000;

    void Start() {
        this.engine.Emit(this.count);
    }

    void Update() {

        float range = 10f;

        for (uint i = 0; i < this.count; ++i) {

            // The arguments, in order, are the sprite, x and y, z 0, white RGB, alpha 1, a 2 by 2
            // scale, the full texture rectangle (0, 0, 1, 1), an angle from 0 to 360 and layer 0.
            this.engine.AddData(
                sprite,
                Random.Range(0f, range),
                Random.Range(0f, range),
                0,
                1f,
                1f,
                1f,
                1,
                2f,
                2f,
                0f,
                0f,
                1f,
                1f,
                Random.Range(0f, 360f),
                0
            );

        }

    }

}
