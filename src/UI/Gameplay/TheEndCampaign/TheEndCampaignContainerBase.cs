/*
 * Empty base class that places the campaign end container under GameplayContainer without adding
 * members.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.WindowSystemBackend;

namespace BRINOLIO.UI.Gameplay.TheEndCampaign {
    public class TheEndCampaignContainerBase : GameplayContainer {

    }

}
