/*
 * Shows the async loader on a button press and hides it after time seconds, using Invoke to call
 * Close by name.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

public class TestWindows : MonoBehaviour {

    public float time = 0.1f;

    public void OnGUI() {

        if (GUILayout.Button("SHOW")) {
            WindowSystem.ShowAsyncLoader();
            this.Invoke("Close", this.time);
        }

    }

    public void Close() {

        WindowSystem.HideAsyncLoader();

    }

}
