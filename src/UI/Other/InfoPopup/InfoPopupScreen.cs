/*
 * Shows an info popup with one button, built from keys passed in before init. OnParametersPass
 * stores the header, body, button and image keys. OnInit finds the layout components and applies
 * those keys. OnShowBegin hooks the button into console navigation, and pressing the button hides
 * the screen.
 */
using BRINOLIO.UI.Other.InfoPopup.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Other.InfoPopup
{
    using Database;
    using ServerApi;
    using Managers;
    
    public class InfoPopupScreen : InfoPopupScreenBase
    {
        private ContentComponent content;
        private TextComponent header;
        private ButtonComponent button;
        private LocalizationKey keyHeader;
        private LocalizationKey keyText;
        private LocalizationKey keyButton;
        private ResourceAuto keyImage;
        /// <summary>
        /// Format arguments for the body text. Only the InfoPopupSourceInfo overload sets them; the
        /// other overload leaves whatever was stored before.
        /// </summary>
        private object[] textParams;
        
        /// <summary>
        /// The stored keys are applied only here, so OnParametersPass must run before init. Keys
        /// passed afterwards are not shown by this code.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();
            
            this.GetLayoutComponent(out this.content);
            this.GetLayoutComponent(out this.header);
            this.GetLayoutComponent(out this.button);
            
            this.header.SetText(this.keyHeader);
            this.content.image.SetImage(this.keyImage);
            this.content.text.SetText(this.keyText, this.textParams);
            this.button.SetText(this.keyButton);
            this.button.SetCallback(this.OnOk);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            var consoleKeys = this.GetModule<ConsoleKeys>();
            // If the module is absent, the popup gets no console key bindings.
            if (consoleKeys != null)
            {
                // Existing bindings are cleared first, then the back action is added and the only
                // button becomes the selectable item.
                consoleKeys.Clear(true);
                consoleKeys.AddBackButton();
                consoleKeys.AddSelector(this.button, ConsoleKeys.Axis.Vertical);
            }
        }

        public void OnParametersPass(InfoPopupSourceInfo info, params object[] textParams)
        {
            this.textParams = textParams;
            this.keyHeader = info.header;
            this.keyText = info.text;
            this.keyButton = info.button;
            this.keyImage = info.image;
        }

        public void OnParametersPass(LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image)
        {
            this.keyHeader = header;
            this.keyText = text;
            this.keyButton = button;
            this.keyImage = image;
        }

        /// <summary>
        /// Closing is all the button does; no result is reported back to the caller.
        /// </summary>
        private void OnOk()
        {
            this.Hide();
        }
    }
}
