namespace UnityEngine.UI.Windows {

	/// <summary>
	/// A window that waits for a click on one interactable element; it is handed the element and
	/// the iteration index (a boxed int) before it is shown.
	/// </summary>
	public interface IWaitForClickOnElementWindow {

		void OnParametersPass(IInteractableComponent component, object iterationIndex);

	}

}
