/*
 * A concrete container that adds nothing to its base and only forwards construction to it.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.TvOS.HeroChooserFunction
{
	public class HeroChooserFunctionContainer : HeroChooserFunctionContainerBase
	{
		public HeroChooserFunctionContainer() : base() { }
	}
}
