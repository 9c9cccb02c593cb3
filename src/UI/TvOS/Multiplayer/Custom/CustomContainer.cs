/*
 * Adds no members; CustomContainer reaches MultiplayerContainer through CustomContainerBase,
 * giving custom screens one shared base type.
 */
using BRINOLIO.UI.TvOS.Multiplayer;
using BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.TvOS.Multiplayer.Custom
{
	public class CustomContainer : CustomContainerBase
	{
	}

	public class CustomContainerBase : MultiplayerContainer
	{
	}
}
