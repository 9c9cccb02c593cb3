/*
 * Shows the pre-match countdown and the ready button. SetInfo is fed the remaining time; at zero
 * or below it switches to the started view, forces ready for non-spectators and disables the
 * button. SetCallbacks must run before SetInfo, because readyButton is only resolved from the
 * linker there.
 */
using BRINOLIO.Managers;
using BRINOLIO.UI.Mobile.Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Debug = UnityEngine.Debug;

namespace BRINOLIO.UI.Mobile.Multiplayer.HeroChooser.Components
{
    public class ReadyComponent : WindowComponent
    {

        public WindowComponent notStartedContainer;
        public TextComponent startInTime;

        public WindowComponent startedContainer;

        public LinkerComponent readyButtonLinker;
        private ButtonComponent readyButton;
        public CanvasGroup canvasGroup;

        private System.Action doReadyForce;
        
        public void SetInfo(float time)
        {

            if (this.startedContainer.IsVisibleSelf() == true)
            {
                
                //Началась загрузка матча: ничего не делаем
                return;

            }

            var room = CustomGameManager.GetRoom();
            // Spectators never see the ready button, and they are also skipped by the automatic
            // ready below.
            this.readyButton.ShowHide(room.localClientType != UI.Menu.MultiplayerCustomTab.ClientType.Spectator);
            
            // Once time is zero or negative the started container becomes visible, so every later
            // SetInfo call returns at the check above and the forced ready fires at most once per
            // show of that container.
            if (time <= 0f)
            {

                this.canvasGroup.alpha = 0.5f;
                this.notStartedContainer.Hide();
                this.startedContainer.Show();

                // Auto start
                if (room.localClientType != UI.Menu.MultiplayerCustomTab.ClientType.Spectator)
                { 
                    
                    this.doReadyForce?.Invoke();
                
                }

                this.readyButton.SetDisabled();

                return;
            
            }

            // The cast truncates, so 12.7 seconds is shown as 12.
            this.startInTime.SetValue((int)time);
            this.notStartedContainer.Show();

        }

        public void SetCallbacks(System.Action onReady, System.Action doReadyForce)
        {

            this.readyButtonLinker.Get(ref this.readyButton);
            this.readyButton.SetCallback(onReady);
            this.doReadyForce = doReadyForce;

        }

    }

}
