/*
 * A yes/no confirmation screen that reports its answer through a one-shot bool callback. Callers
 * pass parameters before showing. OnInit binds the layout elements, and OnShowBegin shows the
 * confirm button only when buying is allowed and picks the message. Both the confirm path and any
 * hide report a result, and the callback is cleared after its first call. So confirming reports
 * true once, and the hide that follows reports nothing more.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Mobile.ShopConfirmation
{
    public class ShopConfirmationScreen : ShopConfirmationScreenBase
    {
        public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey defaultText;
        public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyCantBuy;

        private UnityEngine.UI.Windows.WindowLayoutElement buttonContainer;
        private UnityEngine.UI.Windows.Components.ButtonComponent button;
        private UnityEngine.UI.Windows.Components.ButtonComponent backButton;
        private UnityEngine.UI.Windows.Components.TextComponent text;
        private UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyText;
        private bool canBuy;
        private System.Action<bool> onResult;
        
        /// <summary>
        /// Uses the inspector-set defaultText as the message.
        /// </summary>
        public void OnParametersPass(bool canBuy, System.Action<bool> onResult)
        {
            this.keyText = this.defaultText;
            this.canBuy = canBuy;
            this.onResult = onResult;
        }
        public void OnParametersPass(bool canBuy, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyText, System.Action<bool> onResult)
        {
            this.keyText = keyText;
            this.canBuy = canBuy;
            this.onResult = onResult;
        }

        public override void OnInit()
        {
            base.OnInit();
            
            this.buttonContainer = this.GetLayoutContainer(LayoutTag.Tag4);
            this.GetLayoutComponent(out this.button, LayoutTag.Tag6);
            this.button.SetCallback(this.DoYes);
            this.button.showOnStart = false;
            this.GetLayoutComponent(out this.text, LayoutTag.Tag0);
            this.GetLayoutComponent(out this.backButton, LayoutTag.Tag7);
            this.backButton.SetCallback(() => { this.events.backButtonBehaviour.Call(); });
        }
        public override void OnShowBegin()
        {
            base.OnShowBegin();
            
            this.buttonContainer.ShowHide(this.canBuy);
            this.button.ShowHide(this.canBuy);
            if (!this.keyText.IsNone()) this.text.SetText(this.keyText);
            // Runs after the line above, so when buying is not allowed and keyCantBuy is set, it
            // overrides the text already chosen.
            if (!this.canBuy && !this.keyCantBuy.IsNone()) this.text.SetText(this.keyCantBuy);
        }
        public override void OnHideBegin()
        {
            // Any hide not preceded by DoYes, such as one through DoNo, reports false.
            if (this.onResult != null) this.onResult(false);
            this.onResult = null;
            
            base.OnHideBegin();
        }

        public void DoYes()
        {
            // Reports true and clears the callback before hiding, so OnHideBegin does not also
            // report false.
            if (this.onResult != null) this.onResult(true);
            this.onResult = null;
            
            this.Hide();
        }

        public void DoNo()
        {
            this.Hide();
        }
    }
}
