/*
 * A button that routes its clicks through a BackButtonBehaviour and passes along the window it
 * belongs to.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Events;

namespace BRINOLIO.UI.Components
{
    public class BackButtonComponent : ButtonComponent
    {
        [UnityEngine.Header("Back Button")]
        public BackButtonBehaviour behaviour = new BackButtonBehaviour();

        public override void OnInit()
        {
            base.OnInit();

            // A press calls SendClick, which hands the owning window to behaviour.OnClick.
            this.SetCallback(() => {
                this.SendClick();
            });
            
            // The behaviour can in turn trigger this component's own OnClick.
            this.behaviour.SetCallback(this.OnClick);
        }

        public void LateUpdate()
        {
            // The behaviour receives the owning window every frame.
            this.behaviour.LateUpdate( this.GetWindow() );
        }

        public void SendClick()
        {
            this.behaviour.OnClick( this.GetWindow() );
        }
    }
}
