/*
 * Shows one top-player slot. It sets a caption from a localization key and shows the player's
 * name, or a hyphen when no player is given. The caption is set on every call, whatever the info.
 */
using BRINOLIO.Database;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.Singleton;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.MultiplayerLeaguesPopup.Components {
    using BRINOLIO.Menu.MultiplayerLeaguesPopup;

    public class TopPlayerComponent : WindowComponent {

        public TextComponent caption;
        public TextComponent playerName;

        public void SetInfo(LocalizationKey keyCaption, UserInfoBaseTO info) {
            
            this.caption.SetText(keyCaption);
            
            // A null info replaces any earlier name with a hyphen.
            if (info == null) {

                this.playerName.SetHyphenSymbol();
                
            } else {
                
                this.playerName.SetText(info.name);
                
            }
            
        }

    }
}
