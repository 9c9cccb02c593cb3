/*
 * Logs the target of an empty lambda, passing it as log context when it is a Unity object.
 */
using UnityEngine;

public class TestLambda : MonoBehaviour {

    public void Start() {

        System.Action act = () => {
        };
        Debug.Log(act.Target, act.Target as UnityEngine.Object);

    }

}
