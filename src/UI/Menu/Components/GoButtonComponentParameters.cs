/*
 * Copies worksInOfflineMode onto a GoButtonComponent during setup, only when that parameter's flag
 * is marked as changed.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.Components
{
	public class GoButtonComponentParameters : ButtonComponentParameters
	{
		[Header("Button: Go")]
		[ParamFlag(524288L)]
		public bool worksInOfflineMode;

		public override void Setup(IButtonComponent component)
		{
			base.Setup(component);
			GoButtonComponent goButtonComponent = component as GoButtonComponent;
			if (goButtonComponent != null && this.IsChanged(524288L))
			{
				goButtonComponent.worksInOfflineMode = this.worksInOfflineMode;
			}
		}
	}
}
