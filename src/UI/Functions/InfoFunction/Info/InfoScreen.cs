/*
 * Shows a one-button message with either a localized or a literal text, an optional icon picked by
 * message type, and an OK action. One of four OnParametersPass overloads stores the parameters.
 * OnInit binds the components and wires the button. OnShowBegin applies the text, icon,
 * closeability and console input each time the window appears. OnYes only hides, while OnHideBegin
 * returns the flow function, so the return is tied to the hide rather than to the button.
 */
namespace BRINOLIO.UI.Functions.InfoFunction.Info
{
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Modules;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using BRINOLIO.Managers.Input;

    public class InfoScreen : InfoScreenBase
    {
        /// <summary>
        /// Icons for the three message types; None, or a type whose sprite is unassigned, leaves
        /// the icon hidden.
        /// </summary>
        public Sprite error;
        public Sprite warning;
        public Sprite info;

        public LocalizationKey keyOk;

        private ButtonComponent buttonComponent;
        private TextComponent textComponent;
        private ImageComponent imageComponent;
        private LocalizationKey text;
        /// <summary>
        /// Format arguments for the localized text; the literal-string overload sets them to null.
        /// </summary>
        private object[] textParameters;
        private string customText;
        private MessageType messageType;
        /// <summary>
        /// Only the overload with a closeable flag can set this to false; the other overloads reset
        /// it to true.
        /// </summary>
        private bool closeable = true;

        /// <summary>
        /// The localized overloads null customText so that a literal from an earlier call no longer
        /// takes precedence.
        /// </summary>
        public void OnParametersPass(LocalizationKey text, params object[] textParameters)
        {
            this.closeable = true;
            this.text = text;
            this.textParameters = textParameters;
            this.messageType = MessageType.None;
            this.customText = null;
        }

        public void OnParametersPass(MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
            this.closeable = true;
            this.text = text;
            this.textParameters = textParameters;
            this.messageType = messageType;
            this.customText = null;

        }
        public void OnParametersPass(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
            this.closeable = closeable;
            this.text = text;
            this.textParameters = textParameters;
            this.messageType = messageType;
            this.customText = null;

        }

        /// <summary>
        /// This overload leaves the text key as it was, so a null string here falls back to that
        /// earlier key in OnShowBegin.
        /// </summary>
        public void OnParametersPass(MessageType messageType, string text, params object[] textParameters)
        {
            this.closeable = true;
            this.customText = text;
            this.textParameters = null;
            this.messageType = messageType;
        }


        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out this.textComponent, LayoutTag.Tag0);
            this.GetLayoutComponent(out this.imageComponent, LayoutTag.Tag5);
            this.GetLayoutComponent(out this.buttonComponent, LayoutTag.Tag0);

            // keyOk is a field rather than a passed parameter, so its label is set once at init.
            buttonComponent.SetText(keyOk);


            this.buttonComponent.SetCallback(this.OnYes);
        }
        public override void OnHideBegin()
        {
            base.OnHideBegin();
            // Returning here rather than in OnYes ties the flow return to the hide itself,
            // whatever starts it.
            FlowFunctionReturn(false);
        }
        public override void OnShowBegin()
        {
            base.OnShowBegin();


            Debug.Log("InfoText");
            // A null customText picks the key with its parameters; otherwise the literal is shown
            // without formatting.
            if (customText == null)
                textComponent.SetText(text, textParameters);
            else
                textComponent.SetText(customText);

            // Any type other than Info, Warning or Error leaves s null.
            Sprite s = null;
            if (messageType == MessageType.Info) s = info;
            if (messageType == MessageType.Warning) s = warning;
            if (messageType == MessageType.Error) s = error;

            if (s == null)
            {
                imageComponent.SetAlpha(0);
                imageComponent.Hide();
            }
            else
            {
                imageComponent.SetAlpha(1);
                imageComponent.SetImage(s, true, false, null);
                imageComponent.Show();
            }

            // A non-closeable message disables background taps and the back key and hides the whole
            // button root, so it stays up until code hides it.
            if (closeable == false)
            {
                GetModule<BackgroundCloseable>().SetEnableState(false);
                this.events.backButtonBehaviour.backAction = BackButtonBehaviour.BackAction.None;
                buttonComponent.GetLayoutRoot().Hide();
            }
            else
            {
                GetModule<BackgroundCloseable>().SetEnableState(true);
                this.events.backButtonBehaviour.backAction = BackButtonBehaviour.BackAction.HideCurrentWindow;
                buttonComponent.GetLayoutRoot().Show();
            }

            // On console the Cross key takes the OK role (a non-closeable message gets none) and the
            // on-screen button is hidden.
            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null)
            {
                // Clear runs even for non-closeable messages, so an OK binding left from an
                // earlier show is removed.
                consoleKeys.Clear();

                if (closeable == true)
                    consoleKeys.Add(BRINOLIO.Managers.Input.InputPlayerIndex.Any,
                        BRINOLIO.Managers.Input.Manager.InputKey.A, this.keyOk, this.OnYes);
                this.buttonComponent.Hide();
            }
            else
            {
                // This shows only the button; the layout root visibility set above for
                // closeability is left as it is.
                this.buttonComponent.Show();
            }
        }
        
        public void OnYes()
        {
            this.Hide();

        }
    }
}
