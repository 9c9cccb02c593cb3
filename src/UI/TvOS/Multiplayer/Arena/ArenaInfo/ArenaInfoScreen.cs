/*
 * An arena info screen type that only forwards construction to ArenaInfoScreenBase.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo
{
	public class ArenaInfoScreen : ArenaInfoScreenBase
	{
		public ArenaInfoScreen() : base() { }
	}
}
