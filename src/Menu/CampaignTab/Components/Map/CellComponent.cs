/*
 * Map cell drawn as a plain ImageComponent with no added behaviour.
 */
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    public class CellComponent : ImageComponent {
    }
}
