/*
 * Shows an on/off skin toggle for one race. SetInfo picks the textures by race from the items
 * array and sets the toggle from the skin index. Changes are reported back as 1 or 0.
 */
using System;
using System.Linq;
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

namespace BRINOLIO.UI.Menu.MultiplayerRatingTab.Components {
    public class SkinsComponent : WindowComponent {

        /// <summary>
        /// Serializable so that the race-to-texture pairs can be filled in the inspector.
        /// </summary>
        [System.Serializable]
        public class Item {
            
            public BRINOLIO.Database.RaceInfo raceInfo;
            public Texture textureOff;
            public Texture textureOn;
            
        }

        public ImageComponent offIcon;
        public ImageComponent onIcon;
        public ToggleComponent check;
        public Item[] items;

        private Action<int> onChanged;

        public void SetInfo(int skinIndex, BRINOLIO.Database.RaceInfo raceInfo, Action<int> onChanged) {

            this.onChanged = onChanged;
            
            var item = this.items.FirstOrDefault(x => x.raceInfo == raceInfo);
            this.offIcon.SetImage(item.textureOff);
            this.onIcon.SetImage(item.textureOn);
            
            // Any non-zero skin index turns the toggle on, so index 2 shows as checked.
            this.check.Select(0, skinIndex != 0);
            this.check.SetCallback(this.OnChanged);

        }

        private void OnChanged(bool state) {
            
            // The toggle has two states, so only 0 and 1 are ever reported: checked gives 1 and
            // unchecked gives 0.
            this.onChanged(state == true ? 1 : 0);
            
        }

    }
}
