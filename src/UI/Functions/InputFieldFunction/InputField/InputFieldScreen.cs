/*
 * Shows a prompt with a text input and OK and Cancel buttons, and hands the entered text to a
 * callback set through SetCallback. OnInit fills the prompt and placeholder from the stored
 * fields, so OnParametersPass must run before init for them to appear. OK calls the callback with
 * the text and a closer that hides the window and returns the flow function; Cancel only hides.
 */
namespace BRINOLIO.UI.Functions.InputFieldFunction.InputField
{
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;

    public class InputFieldScreen : InputFieldScreenBase
    {
        private TextComponent textComponent;
        private InputFieldComponent inputFieldComponent;
        private ButtonComponent cancelButton;
        private ButtonComponent okButton;

        private string text;
        private string placeHolder;

        /// <summary>
        /// Receives the entered text and an action to call once the text is accepted; if the
        /// callback never calls that action, the window stays open.
        /// </summary>
        private System.Action<string, System.Action> onValidate;
        public void OnParametersPass(string text, string placeHolder)
        {
            this.text = text;
            this.placeHolder = placeHolder;
        }

        public override void OnInit()
        {
            base.OnInit();
            
            // get references to components
            GetLayoutComponent(out textComponent, LayoutTag.Tag0);
            GetLayoutComponent(out inputFieldComponent, LayoutTag.Tag0);
            GetLayoutComponent(out cancelButton, LayoutTag.Tag4);
            GetLayoutComponent(out okButton, LayoutTag.Tag5);

            // assign text
            textComponent.SetText(text);

            // assign place holder
            inputFieldComponent.SetPlaceholderText(placeHolder);

            // assign a button display
            okButton.SetText("OK");
            
            // assign a button display
            cancelButton.SetText("Cancel");

            //bind listener
            okButton.SetCallback(OnValidateText);
            // Cancel hides without returning the flow function.
            cancelButton.SetCallback(() => this.Hide());
        }

        public void SetCallback(System.Action<string, System.Action> onValidate)
        {
            this.onValidate = onValidate;
        }

        /// <summary>
        /// With no callback set, pressing OK does nothing.
        /// </summary>
        private void OnValidateText()
        {
            //get reference to text
            var text = inputFieldComponent.GetText();

            //call callback action
            if (onValidate != null) onValidate(text, () => this.FlowHideFunctionReturn(reusable: false));
        }
    }
}
