/*
 * Debug panel that collects the ButtonComponents under this object and switches all of them on or
 * off from two on-screen buttons.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Components;

public class TestButtons : MonoBehaviour {

    public ButtonComponent[] buttons;

    /// <summary>
    /// Runs from the component's context menu, and OnGUI loops over whatever array was stored here.
    /// </summary>
    [ContextMenu("Setup")]
    public void Setup() {
        // Passing true also collects components on inactive children.
        this.buttons = this.GetComponentsInChildren<ButtonComponent>(true);
    }

    public void OnGUI() {

        if (GUILayout.Button("Test1")) {
            for (int i = 0; i < this.buttons.Length; ++i) {
                this.buttons[i].SetEnabledState(true);
            }
        }

        if (GUILayout.Button("Test2")) {
            for (int i = 0; i < this.buttons.Length; ++i) {
                this.buttons[i].SetEnabledState(false);
            }
        }

    }

}
