/*
 * The contract for a gameplay window, giving direct access to its HUD screen, background image
 * component and scene light transform.
 */
using BRINOLIO.UI.Gameplay.HUD;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Transitions;

namespace BRINOLIO.UI.Gameplay.Gameplay {
    using UnityEngine.UI.Windows;

    public interface IGameplayScreen : IWindow, IWindowObject {

        HUDScreen GetHUD();
        
        ImageComponent GetBackground();
        
        Transform GetSceneLight();
        
    } // IGameplayScreen

}
