/*
 * Admin-only console command group under the alias "c" that declares no commands of its own, so it
 * only adds the alias and access level to whatever SubModuleBase provides.
 */
using System;
using JetBrains.Annotations;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.KeyboardControl;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Console.SubModules
{
	[Alias("c")]
	[AccessLevel(AccessGroup.Admin)]
	[UsedImplicitly]
	public class Craft : SubModuleBase
	{

	}
}
