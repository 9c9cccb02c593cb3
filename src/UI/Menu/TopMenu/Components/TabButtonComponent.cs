/*
 * A tab button built on ButtonWithTipComponent that also declares IEventSystemHandler, the Unity
 * event-system marker interface.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.TopMenu.Components
{
    using UnityEngine.EventSystems;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using UnityEngine.UI.Windows.Plugins.Services;
    using ME;
    using UnityEngine.Events;
    using UnityEngine.UI.Windows.Extensions;
    using UnityEngine.UI.Windows.Animations;
	using UnityEngine.UI.Windows.Types;
	using UnityEngine.UI.Windows.Types.ExtDataContainer.Types;
	using BRINOLIO.UI.Menu.TopMenu.Components;

	public class TabButtonComponent : ButtonWithTipComponent, IEventSystemHandler
	{

		/// <summary>
		/// Takes a TabsComponent but has an empty body, so calling it changes no state.
		/// </summary>
		public void SetInfo(TabsComponent tabs)
		{
			
		}

	}
}
