/*
 * Fog-of-war container that adds nothing to WindowComponent.
 */
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    public class FogOfWarComponent : WindowComponent {
    }
}
