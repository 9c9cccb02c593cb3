/*
 * Image and text pair used by the first screen: SetInfo passes one localization key to the image
 * and the other to the text, with no further logic.
 */
namespace BRINOLIO.UI.Mobile.FirstScreen.Components {
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Analytics;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Extensions;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.User;

    public class ContentComponent : WindowComponent {

        public ImageComponent image;
        public TextComponent text;
        
        public void SetInfo(LocalizationKey keyImage, LocalizationKey keyText) {

            this.image.SetImage(keyImage);
            this.text.SetText(keyText);

        }

    }
}
