/*
 * Input module base whose Process does nothing; subclasses implement ProcessInput, which
 * AdvancedEventSystem calls.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay.Modules.Input
{
	public abstract class AdvancedWindowSystemInputModule : WindowSystemInputModule
	{
		public abstract void ProcessInput();

		public override void Process()
		{
		}
	}
}
