/*
 * Parameter type for tab buttons that derives from ButtonComponentParameters.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.TopMenu.Components
{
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

	/// <summary>
	/// Adds no members, so it carries exactly the settings of its base class.
	/// </summary>
	public class TabButtonComponentParameters : ButtonComponentParameters
	{

	}
}
