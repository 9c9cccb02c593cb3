/*
 * Debug behaviour that registers window on Start and shows DummyScreen each time the IMGUI Test
 * button is clicked.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

using Windows = BRINOLIO.UI.GameplayTutorial;

public class TestDummy : MonoBehaviour {
	
	public WindowBase window;
	
	public void Start() {
		
		WindowSystem.RegisterWindow(this.window);
		
	}
	
	public void OnGUI() {
		
		if (GUILayout.Button("Test") == true) {
			
			WindowSystem.Show<Windows::DummyScreen>();
			
		}
		
	}
	
}
