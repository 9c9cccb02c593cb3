/*
 * Holds the inspector references for a player-won display: localized keys for the player-won text,
 * a background image, a hero image, and header and username texts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Managers;
using BRINOLIO.Database;
using BRINOLIO.ServerApi;

namespace BRINOLIO.UI.Menu.TheEndGame.TheEndPlayer.Components {

    public class PlayerWinComponent : WindowComponent {

        public LocalizationKey[] keyPlayerWon;
            
        public ImageComponent background;

        public ImageComponent hero;
        public TextComponent header;
        public TextComponent username;

        public void SetInfo(PlayerStatistic player) {

        }
    }
}
