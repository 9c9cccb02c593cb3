/*
 * Spawns a copy of the source object each time the Instance button is pressed.
 */
using UnityEngine;

public class TestInstance : MonoBehaviour {

    public GameObject source;

    public void OnGUI() {

        if (GUILayout.Button("Instance")) {
            GameObject.Instantiate(this.source);
        }

    }

}
