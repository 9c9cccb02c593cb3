/*
 * Holds the mod list shown for a map. It passes the interactable flag, the map and the change
 * callback on to the items, and selects Conquest as the starting mod on every SetInfo call.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.UI.Components.Common;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    public class ModsComponent : WindowComponent
    {
        public MapPreviewComponent.Items modItems;

        private MapBaseInfo mapInfo;
        private System.Action<ModType> onModChanged;

        public void SetInfo(bool interactable, MapBaseInfo mapInfo, System.Action<ModType> onModChanged)
        {
            this.mapInfo = mapInfo;
            this.onModChanged = onModChanged;
            this.modItems.Init(interactable, this.mapInfo, this.onModChanged);
            
            // Resets to Conquest each time, whatever was chosen before.
            this.SelectModType(ModType.Conquest);
        }

        public void SelectModType(ModType modType)
        {
            this.modItems.Select(modType);
        }
    }
}
