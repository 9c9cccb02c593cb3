using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;

namespace BRINOLIO.UI.Gameplay.HUD {

   /// <summary>
   /// The upgrade menu of the selected point: one button per building the point can become, with
   /// its icon and cost, enabled while the point holds enough units and the building is not at its
   /// limit, and the progress of a running upgrade. A click upgrades the point through the point
   /// itself (sent to the other players as an RPC). The menu stays open during the upgrade; the
   /// HUD rebuilds it when the upgrade begins and ends.
   /// </summary>
   public class BuildingMenuComponent : ListComponent {

      public ProgressComponent progress;

      /// <summary>
      /// While not None, the HUD keeps the menu open; an upgrade to this type clears it.
      /// </summary>
      public PointInfo.Type awaitUpgradeType { get; private set; }

      private readonly List<BuildingInfo> buildings = new List<BuildingInfo>();
      private PointInfo pointInfo;
      private Point point;

      public void SetAwaitUpgradeType(PointInfo.Type type) {

         this.awaitUpgradeType = type;

      }

      public void ShowBuildings(HUDScreen hud, PointInfo pointInfo, List<BuildingInfo> buildings, Point point) {

         AudioManager.Play(AudioManager.StateKey.BuildingMenuOpen);

         this.UpdateItems(hud, pointInfo, buildings, point);

      }

      /// <summary>
      /// The list is copied: the HUD gives its pooled list back right after the call.
      /// </summary>
      public void UpdateItems(HUDScreen hud, PointInfo pointInfo, List<BuildingInfo> buildings, Point point) {

         this.pointInfo = pointInfo;
         this.point = point;

         this.buildings.Clear();
         this.buildings.AddRange(buildings);

         var module = pointInfo.baseModule;
         var owner = pointInfo.GetOwner();
         var upgrading = module.IsUpgrading();

         this.SetItems<ButtonComponent>(this.buildings.Count, (button, index) => {

            var building = this.buildings[index];
            var cost = building.GetBuildingCost();

            button.SetImage(building.icon);
            button.SetText(cost.ToString());
            button.SetEnabledState(upgrading == false && building.IsEnabled(owner, module.value, cost) == true);
            button.SetCallback(() => this.OnItemClick(index));

         });

         this.progress.ShowHide(upgrading);
         if (upgrading == true) this.progress.SetValue(module.GetUpgradingProgress(), true);

      }

      public void SetProgress(HUDScreen hud, PointInfo pointInfo, float value) {

         this.progress.Show();
         this.progress.SetValue(value, false);

      }

      private void OnItemClick(int index) {

         if (this.pointInfo == null || index >= this.buildings.Count) return;

         AudioManager.Play(AudioManager.StateKey.BuildingMenuClick);

         var building = this.buildings[index];
         var upgraded = this.pointInfo.baseModule.UpgradeTo(building, Battle.current.players.me, true);
         if (upgraded == true && building.parameters.type == this.awaitUpgradeType) {

            this.awaitUpgradeType = PointInfo.Type.None;

         }

      }

   }

}
