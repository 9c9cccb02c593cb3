/*
 * A concrete arena container; it adds no members, and its constructor only forwards to
 * ArenaContainerBase.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.TvOS.Multiplayer.Arena
{
	public class ArenaContainer : ArenaContainerBase
	{
		public ArenaContainer() : base() { }
	}
}
