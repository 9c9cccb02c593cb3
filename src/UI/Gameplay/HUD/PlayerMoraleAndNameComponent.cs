using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Gameplay;
using BRINOLIO.UI.Components;

namespace BRINOLIO.UI.Gameplay.HUD
{
    /// <summary>
    /// Forwards name and morale calls to two linked child components. Both links must be set before
    /// OnInit.
    /// </summary>
    public class PlayerMoraleAndNameComponent : WindowComponent, IUserName, IPlayerMorale
    {
        public LinkerComponent usernameLink;
        public LinkerComponent moraleLink;
        
        private UserNameComponent username;
        private PlayerMoraleComponent morale;

        public PlayerMoraleAndNameComponent() : base()
        {
        }

        public override void OnInit()
        {
            base.OnInit();

            this.usernameLink.Get(ref this.username);
            this.moraleLink.Get(ref this.morale);
        }

        public void SetName(string name)
        {
            this.username.SetName(name);
        }

        public string GetName()
        {
            return this.username.GetName();
        }

        public void SetMorale(Player player)
        {
            this.morale.SetMorale(player);
        }
    }
}
