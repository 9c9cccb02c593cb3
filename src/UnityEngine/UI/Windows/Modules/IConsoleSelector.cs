namespace UnityEngine.UI.Windows.Modules {

	/// <summary>
	/// Marks a screen that drives the console (pad) selector through its ConsoleKeys module.
	/// </summary>
	public interface IConsoleSelector {

	}

}
