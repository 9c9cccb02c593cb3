/*
 * User tip window screen that declares no members; all of its behaviour is inherited from
 * UserTipWindowScreenBase and Container.
 */
namespace BRINOLIO.UI.Other.UserTipWindow {
	using UnityEngine;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Plugins.Notifications;
	using BRINOLIO.Managers;
	using BRINOLIO.UI.Menu;
	using BRINOLIO.Database;
	using System.Runtime.CompilerServices;
	using UnityEngine.UI.Windows.Plugins.MessageBox;

	public class UserTipWindowScreen : UserTipWindowScreenBase {
		
	}

}
