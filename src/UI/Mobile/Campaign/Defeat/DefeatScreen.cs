/*
 * Defeat screen with a repeat button and a continue button. Each button forwards to a
 * caller-supplied action stored by OnParametersPass. The button callbacks are wired once in
 * OnInit, but they read the stored actions only at press time. This means passing new parameters
 * later changes what the buttons do without rewiring them.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Mobile.Campaign.Defeat
{
    public class DefeatScreen : DefeatScreenBase
    {
        private ButtonComponent repeatButton;
        private ButtonComponent continueButton;

        private Action onRepeat;
        private Action onContinue;

        public void OnParametersPass(Action onRepeat, Action onContinue)
        {
            // Either action may be null. The matching button then does nothing when pressed.
            this.onRepeat = onRepeat;
            this.onContinue = onContinue;
        }

        public override void OnInit()
        {
            base.OnInit();

            // Both buttons are looked up by layout tag, because they share the same component
            // type.
            this.GetLayoutComponent(out repeatButton, LayoutTag.Tag2);
            this.GetLayoutComponent(out continueButton, LayoutTag.Tag3);

            this.repeatButton.SetCallback(this.DoRepeatButton);
            this.continueButton.SetCallback(this.DoContinueButton);
        }
        public override void OnShowEnd()
        {
            base.OnShowEnd();

            var consoleKeys = this.GetModule<ConsoleKeys>();
            // The console key setup only runs when this screen has a ConsoleKeys module. With an
            // input device, the continue button becomes the vertical selector.
            if (consoleKeys != null)
            {
                consoleKeys.Clear();
                consoleKeys.AddBackButton();
                consoleKeys.AddAction();
                consoleKeys.RegisterInput(() =>
                {
                    consoleKeys.AddSelector(continueButton, ConsoleKeys.Axis.Vertical);
                });
                consoleKeys.RegisterNoInput(() =>
                {
                });
                consoleKeys.ChangeInput();
            }
        }

        public void DoRepeatButton()
        {
            if (this.onRepeat != null)
            {
                // Unlike the map info screen's start callback, these actions are kept after use,
                // so each button can fire more than once.
                this.onRepeat();
            }
        }
        public void DoContinueButton()
        {
            if (this.onContinue != null)
            {
                this.onContinue();
            }
        }
    }
}
