/*
 * Shows a yes/no confirmation whose header, body and button labels arrive as localization keys
 * before it is shown. OnInit binds the components by layout tag and wires both buttons once.
 * OnShowBegin writes the stored keys on each show and decides what is visible. With a ConsoleKeys
 * module the two actions move to input keys and the on-screen buttons are hidden; otherwise each
 * button shows only when its key is set. Only the yes path returns the flow function.
 */
namespace BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure
{
    using UnityEngine.UI.Windows.Modules;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Plugins.Localization;

    public class AreYouSureScreen : AreYouSureScreenBase
    {
        private TextComponent header;
        private TextComponent text;
        private ButtonComponent buttonYes;
        private ButtonComponent buttonNo;
        private WindowLayoutElement buttons;
                
        private WindowLayoutElement headerContainer;

        private LocalizationKey headerText;
        private LocalizationKey contentText;
        private LocalizationKey yesText;
        private LocalizationKey noText;

        /// <summary>
        /// Each overload sets only its own keys; the rest keep whatever an earlier call on this
        /// screen left in them.
        /// </summary>
        public void OnParametersPass(LocalizationKey text)
        {
            this.contentText = text;
        }

        public void OnParametersPass(LocalizationKey text, LocalizationKey yes, LocalizationKey no)
        {
            this.contentText = text;
            this.yesText = yes;
            this.noText = no;
        }

        public void OnParametersPass(LocalizationKey header, LocalizationKey text)
        {
            this.headerText = header;
            this.contentText = text;
        }

        public void OnParametersPass(LocalizationKey header, LocalizationKey text, LocalizationKey yes, LocalizationKey no)
        {
            this.headerText = header;
            this.contentText = text;
            this.yesText = yes;
            this.noText = no;
        }

        public override void OnInit()
        {
            base.OnInit();

            // Tag6 serves both as the header text and as its container, so OnShowBegin can hide
            // them together.
            this.GetLayoutComponent(out this.header, LayoutTag.Tag6);
            this.GetLayoutComponent(out this.text, LayoutTag.Tag2);
            this.GetLayoutComponent(out this.buttonYes, LayoutTag.Tag4);
            this.GetLayoutComponent(out this.buttonNo, LayoutTag.Tag5);

            this.buttons = this.GetLayoutContainer(LayoutTag.Tag3);
            this.headerContainer = this.GetLayoutContainer(LayoutTag.Tag6);

            this.buttonYes.SetCallback(this.OnYes);
            this.buttonNo.SetCallback(this.OnNo);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // Header visibility follows the header key alone; SetText runs whether or not the
            // header is shown.
            this.header.ShowHide(!this.headerText.IsNone());
            this.headerContainer.ShowHide(!this.headerText.IsNone());
            this.header.SetText(this.headerText);
            this.text.SetText(this.contentText);
            
            this.buttonYes.SetText(this.yesText);
            this.buttonNo.SetText(this.noText);
            
            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null)
            {
                // Clear runs before Add so each show holds only these two bindings.
                consoleKeys.Clear();

                // B runs the no action and A the yes action for any player, labelled with the same
                // keys as the buttons.
                consoleKeys.Add(BRINOLIO.Managers.Input.InputPlayerIndex.Any,
                    BRINOLIO.Managers.Input.Manager.InputKey.B, this.noText, this.OnNo);

                consoleKeys.Add(BRINOLIO.Managers.Input.InputPlayerIndex.Any,
                    BRINOLIO.Managers.Input.Manager.InputKey.A, this.yesText, this.OnYes);

                // Console input replaces the buttons, so the buttons and their row are hidden.
                this.buttonNo.Hide();
                this.buttonYes.Hide();
                this.buttons.Hide();
            }
            else
            {
                this.buttonNo.ShowHide(!this.noText.IsNone());
                this.buttonYes.ShowHide(!this.yesText.IsNone());
                // The button row shows when at least one label exists, so a single button stays
                // visible.
                this.buttons.ShowHide(!this.noText.IsNone() || !this.yesText.IsNone());
            }
        }

        // HANDLERS

        public void OnNo()
        {
            // Only hides; no flow function return happens on this path.
            this.Hide();
        }

        public void OnYes()
        {
            this.Hide();

            this.FlowFunctionReturn(false);
        }
    }
}
