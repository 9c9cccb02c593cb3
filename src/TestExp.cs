/*
 * On-screen field for an experience value; the Test button logs the level
 * Math.GetLevelFromExperience returns, its two out values and their ratio.
 */
using BRINOLIO;
using UnityEngine;

public class TestExp : MonoBehaviour {

    private int value;
	
    private void OnGUI() {
        
        this.value = int.Parse(GUILayout.TextField(this.value.ToString(), GUILayout.Width(400f)));

        if (GUILayout.Button("Test", GUILayout.Width(400f))) {

            Debug.Log("-----------------------------------------------");

            int exp1;
            int exp2;
            Debug.Log(Math.GetLevelFromExperience(this.value, out exp1, out exp2));
            Debug.Log(exp1);
            Debug.Log(exp2);
            // The float casts avoid integer division, so exp1 = 50 and exp2 = 200 log 0.25 rather
            // than 0.
            Debug.Log((float)exp1 / (float)exp2);

        }

    }

}
