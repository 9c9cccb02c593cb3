/*
 * One energy slot: a progress bar whose value comes from EnergyPanelComponent, plus a completion
 * image.
 */
using BRINOLIO.Menu.MultiplayerRatingTab.Components;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules.Controls;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.Singleton;

namespace BRINOLIO.Menu.MultiplayerRatingTab.Components {
    public class EnergyPanelItemComponent : ProgressComponent {

        public ImageComponent completeImage;

        public void SetInfo(float progress) {
            
            // The image shows only at 1 or above, so a slot at 0.75 shows the bar without it.
            this.completeImage.ShowHide(progress >= 1f);
            this.SetValue(progress);
            
        }

    }
}
