/*
 * Adds a selection highlight to a hero row, shown or hidden through a forced-replace appearance
 * when SetSelectedState is called.
 */
using BRINOLIO.UI.Mobile.MainMenu.Components.Heroes;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Multiplayer.HeroChooser.Components
{

    public class HeroesChooserItemComponent : HeroItemComponent
    {

        public WindowComponent selectionContainer;
        
        public void SetSelectedState(bool state)
        {
            this.selectionContainer.ShowHide(state, AppearanceParameters.Default().ReplaceForced(true));
        }

    }

}
