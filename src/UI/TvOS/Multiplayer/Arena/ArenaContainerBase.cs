/*
 * An arena container base that derives from MultiplayerContainer and adds no members.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;

namespace BRINOLIO.UI.TvOS.Multiplayer.Arena
{
	public class ArenaContainerBase : MultiplayerContainer
	{
		public ArenaContainerBase() : base() { }
	}
}
