/*
 * One row of the console history: a button showing a logged line. Clicking a reusable row copies
 * its text into the input while Control or Command is held, and otherwise runs it again as a
 * command.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows;
using Windows = UnityEngine.UI.Windows;
using BRINOLIO;
using BRINOLIO.UI;

namespace BRINOLIO.UI.EditorTools.Console.Components
{
    using Input = UnityEngine.Input;
    public class ConsoleCellComponent : WindowComponent
    {
        public ButtonComponent buttonComponent;
        private bool reusable;
        private ConsoleScreen screen;

        public override void OnInit()
        {
            base.OnInit();

            // Routes clicks on the inner button to OnClick.
            this.SetCallback(() => this.OnClick());
        }

        public void SetScreen(ConsoleScreen screen)
        {
            this.screen = screen;
        }

        /// <summary>
        /// Rows that are not reusable get a disabled button, and OnClick ignores them as well.
        /// </summary>
        public void SetReusable(bool state)
        {
            this.reusable = state;
            this.buttonComponent.SetEnabledState(this.reusable);
        }

        public void SetText(string text)
        {
            this.buttonComponent.SetText(text);
        }

        public void SetCallback(System.Action onAction)
        {
            this.buttonComponent.SetCallback(onAction);
        }

        /// <summary>
        /// SetScreen must be called first, since both branches call into the screen.
        /// </summary>
        public void OnClick()
        {
            if (this.reusable)
            {
                var text = this.buttonComponent.GetText();
                if (Input.GetKey(KeyCode.LeftControl) == true ||
                    Input.GetKey(KeyCode.RightControl) == true ||
                    Input.GetKey(KeyCode.LeftCommand) == true ||
                    Input.GetKey(KeyCode.RightCommand) == true)
                {
                    this.screen.SetInputText(text);
                }
                else
                {
                    this.screen.AddLineCmd(text);
                }
            }
        }
    }
}
