/*
 * On Awake, hands its game object to TestObjectLoad, which uses it to finish timing a load.
 */
using UnityEngine;

public class TestLoadSceneCallback : MonoBehaviour {

    public void Awake() {

        TestObjectLoad.OnAwake(this.gameObject);

    }

}
