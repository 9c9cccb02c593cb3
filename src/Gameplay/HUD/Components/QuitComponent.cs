/*
 * Wires a quit button that hides this component, disconnects from the multiplayer server and then
 * force-quits the current battle.
 */
using BRINOLIO.Managers.Multiplayer;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.Gameplay.HUD.Components
{
    public class QuitComponent : WindowComponent
    {

        public ButtonComponent quitButton;

        public override void OnInit()
        {
            base.OnInit();
            // Skips wiring when the component is initialised outside play mode.
            if (Application.isPlaying == false)
                return;

            this.quitButton.SetCallback(this.OnQuit);
        }

        private void OnQuit()
        {
            this.Hide();

            // Clears the registered disconnect callback before this deliberate disconnect.
            MultiplayerManager.SetOnDisconnectFromServer(null);
            MultiplayerManager.Disconnect(() => {
                
                // Runs only after Disconnect reports completion, so the battle ends after the
                // connection is closed.
                Battle.current.Quit(forced: true, withTimeout: false);

            });
        }
    }
}
