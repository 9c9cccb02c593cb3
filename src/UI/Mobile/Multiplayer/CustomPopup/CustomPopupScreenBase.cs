/*
 * Empty subclass of MultiplayerContainer that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Multiplayer.CustomPopup
{
	public class CustomPopupScreenBase : MultiplayerContainer
	{
	}
}
