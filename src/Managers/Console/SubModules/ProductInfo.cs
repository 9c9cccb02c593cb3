/*
 * Console module with no alias or access attribute that prints the product version. It also hooks
 * the global-rewrite mechanism, so a bare "version" command reaches Version without a module
 * prefix.
 */
using System;
using JetBrains.Annotations;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Multiplayer;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.KeyboardControl;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Console.SubModules
{
	[UsedImplicitly]
	public class ProductInfo : SubModuleBase
	{
		[Executable, Help("Prints current version id")]
		public void Version()
		{
			// The name is fully qualified because inside this class "ProductInfo" means the class
			// itself.
			screen.AddLine(string.Format("Product version: \t{0}", BRINOLIO.ProductInfo.VERSION));
		}

		public override bool HasCommandGlobalRewrite(string[] args)
		{
			// Matches only when args is exactly one element equal to "version", so "version x"
			// falls through to the base. Because args[0] is read before the length check, an empty
			// array throws IndexOutOfRangeException.
			if (args[0] == "version" && args.Length == 1) return true;

			return base.HasCommandGlobalRewrite(args);
		}

		public override void OnCommandGlobalRewrite(string[] args)
		{
			// Only the first argument is checked here. Any other rewritten command does nothing.
			if (args[0] == "version") Version();
		}
	}
}
