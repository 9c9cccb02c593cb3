/*
 * Shows a modal request with an optional header, body text and up to two buttons, and reports the
 * user's choice through a single callback. One of the OnParametersPass overloads or SetParameters
 * stores the keys, the button mask and the callback before the popup is shown. OnInit binds the
 * layout components once, and OnShowBegin applies the stored state through UpdateAll. A button
 * press sets closeByEvent, hides the window and passes Button1 or Button2 to the callback. Any
 * other way of hiding reaches OnHideBegin with the flag still false and calls DoClose, which
 * passes Buttons.None while the window still counts as visible.
 */
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.StateMachine;
using UnityEngine.UI.Windows.Plugins.StateMachine.Custom;

namespace BRINOLIO.UI.Mobile.RequestPopup {

    public class RequestPopupScreen : RequestPopupScreenBase {

        /// <summary>
        /// Bit flags tested with &amp; in UpdateAll: Button1 | Button2 (value 3) shows both
        /// containers, and None hides both.
        /// </summary>
        public enum Buttons : byte {

            None = 0,
            Button1 = 1,
            Button2 = 2,

        }

        private WindowLayoutElement button1Container;
        private WindowLayoutElement button2Container;

        private ButtonComponent button1;
        private ButtonComponent button2;
        private ButtonComponent header;
        private TextComponent content;

        /// <summary>
        /// Mask of buttons to show. Keys that the chosen overload does not assign keep whatever
        /// value they already had.
        /// </summary>
        private Buttons buttons;
        private LocalizationKey keyHeader;
        private LocalizationKey keyContent;
        private LocalizationKey keyButton1;
        private LocalizationKey keyButton2;

        /// <summary>
        /// Receives the pressed button, or Buttons.None when the popup closes without a button
        /// press.
        /// </summary>
        private Action<Buttons> callback;
        /// <summary>
        /// Set by the button handlers before Hide so that OnHideBegin does not also report None. It
        /// is reset to false on every show.
        /// </summary>
        private bool closeByEvent;

        public void OnParametersPass(Buttons buttons, LocalizationKey keyContent, Action<Buttons> callback) {

            this.buttons = buttons;
            this.keyContent = keyContent;
            this.callback = callback;

        }

        public void OnParametersPass(Buttons buttons, LocalizationKey keyContent, LocalizationKey keyButton1, Action<Buttons> callback) {

            this.buttons = buttons;
            this.keyContent = keyContent;
            this.keyButton1 = keyButton1;
            this.callback = callback;

        }

        public void OnParametersPass(Buttons buttons, LocalizationKey keyContent, LocalizationKey keyButton1, LocalizationKey keyButton2, Action<Buttons> callback) {

            this.buttons = buttons;
            this.keyContent = keyContent;
            this.keyButton1 = keyButton1;
            this.keyButton2 = keyButton2;
            this.callback = callback;

        }

        public void OnParametersPass(Buttons buttons, LocalizationKey keyHeader, LocalizationKey keyContent, LocalizationKey keyButton1, LocalizationKey keyButton2, Action<Buttons> callback) {

            this.buttons = buttons;
            this.keyHeader = keyHeader;
            this.keyContent = keyContent;
            this.keyButton1 = keyButton1;
            this.keyButton2 = keyButton2;
            this.callback = callback;

        }

        /// <summary>
        /// Single-button variant: it forces the mask to Button1 and stores the one label in
        /// keyButton1.
        /// </summary>
        public void SetParameters(
            LocalizationKey keyHeader,
            LocalizationKey keyContent,
            LocalizationKey keyButton,
            Action<Buttons> callback
        ) {

            this.buttons = Buttons.Button1;
            this.keyHeader = keyHeader;
            this.keyContent = keyContent;
            keyButton1 = keyButton;
            this.callback = callback;

        }

        public override void OnInit() {
            
            base.OnInit();

            this.GetLayoutComponent(out content, LayoutTag.Tag0);
            this.GetLayoutComponent(out button1, LayoutTag.Tag6);
            this.GetLayoutComponent(out button2, LayoutTag.Tag7);
            this.GetLayoutComponent(out header, LayoutTag.Tag3);

            // The header works as a button and triggers the same behaviour as the back button.
            header.SetCallback(this.events.backButtonBehaviour.Call);

            button1Container = this.GetLayoutContainer(LayoutTag.Tag6);
            button2Container = this.GetLayoutContainer(LayoutTag.Tag7);

            // Both button containers start hidden, and UpdateAll reveals only those selected in
            // the mask.
            button1Container.showOnStart = false;
            button2Container.showOnStart = false;

            button1.SetCallback(DoButton1);
            button2.SetCallback(DoButton2);

        }

        public override void OnShowBegin() {

            base.OnShowBegin();

            this.closeByEvent = false;
            this.UpdateAll();

        }

        public void UpdateAll() {

            // For example, buttons = Button2 hides the first container and shows only the second.
            button1Container.ShowHide((this.buttons & Buttons.Button1) != 0);
            button2Container.ShowHide((this.buttons & Buttons.Button2) != 0);

            // A key that is none leaves the component's current text as it is rather than clearing
            // it.
            if (this.keyHeader.IsNone() == false) header.SetText(this.keyHeader);
            if (this.keyContent.IsNone() == false) content.SetText(this.keyContent);
            if (this.keyButton1.IsNone() == false) button1.SetText(this.keyButton1);
            if (this.keyButton2.IsNone() == false) button2.SetText(this.keyButton2);

        }

        public override void OnHideBegin() {

            base.OnHideBegin();

            if (this.closeByEvent == false) {
                
                this.DoClose();

            }

        }

        public void DoClose() {

            if (this.IsVisible() == false) return;

            if (this.callback != null) this.callback(Buttons.None);

        }

        public void DoButton1() {

            if (this.IsVisible() == false) return;

            // The flag is set before Hide so that OnHideBegin, reached through hiding, skips the
            // None report. The callback then receives Button1.
            this.closeByEvent = true;
            this.Hide();

            if (this.callback != null) this.callback(Buttons.Button1);

        }

        /// <summary>
        /// Same sequence as DoButton1, but it reports Button2.
        /// </summary>
        public void DoButton2() {

            if (this.IsVisible() == false) return;

            this.closeByEvent = true;
            this.Hide();

            if (this.callback != null) this.callback(Buttons.Button2);

        }

    }

    public class RequestPopupScreenBase : MobileContainer { }

}
