/*
 * A HUD element whose morale state is set from a Player.
 */
using BRINOLIO.Gameplay;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database;

namespace BRINOLIO.UI.Gameplay.HUD {
    public interface IPlayerMorale {
        
        void SetMorale(Player player);
        
    } // IPlayerMorale
    
}
