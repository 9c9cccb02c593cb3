/*
 * Empty MultiplayerContainer subclass that serves as the base of HeroChooserScreen.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Multiplayer.HeroChooser
{
	public class HeroChooserScreenBase : MultiplayerContainer
    {

	}

}
