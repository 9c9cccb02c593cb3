/*
 * Holds inspector references for a mesh, material, camera and engine plus depth and size values;
 * Start does nothing with them.
 */
using UnityEngine;

public class Test : MonoBehaviour {

    public Mesh mesh;
    public Material material;
    public Camera camera;
    public ME.Engine engine;
    public float depth = 1f;
    public float sizeX = 1f;
    public float sizeY = 1f;

	public void Start() {
		
	}
	
}
