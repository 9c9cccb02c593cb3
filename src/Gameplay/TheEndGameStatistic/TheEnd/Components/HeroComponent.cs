/*
 * Shows a hero's small icon and its title, both read from the info of the given heroes-manager
 * item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.Database;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {

    public class HeroComponent : WindowComponent {
        
        public ImageComponent icon;

        public TextComponent heroname;

        public void SetInfo(HeroesManager.HeroItem heroItem) {

            this.icon.SetImage(heroItem.info.GetIcon(IconSize.Small));
            this.heroname.SetText(heroItem.info.title);
        }
    }
}
