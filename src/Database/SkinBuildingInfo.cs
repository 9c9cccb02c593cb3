/*
 * Loads one skin's building view asset, keeps a single hidden spawned instance of it, and hands
 * that instance out through GetView. OnLoad spawns the instance, OnLoadLate releases the asset
 * reference, and OnUnload recycles the instance.
 */
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.Extensions;
using System;
using UnityEngine.UI.Windows.Utilities;

namespace BRINOLIO.Database {

    public class SkinBuildingInfo : DatabaseItem<SkinBuildingInfo>, ILoadableResource
        , IResourceReference {

        public ResourceAuto viewResource;

        private PointView tempView;

        public PointView GetView() {

            return this.tempView;

        }

        public ResourceBase GetResource() {

            return this.viewResource;

        }

        public void OnLoad(RaceInfo raceInfo, Player[] players, HeroInfo heroInfo, int skinIndex, System.Action callback) {
            
            // The instance is spawned only if none exists yet; it is hidden and has its colors
            // cleaned up for the race and players. The callback runs on both success and failure,
            // so the caller's load sequence continues.
            WindowSystemResources.LoadRefCounter(this, (PointView asset) => {

                if (this.tempView == null) {

                    this.tempView = asset.Spawn();
                    this.tempView.gameObject.SetActive(false);
                    this.tempView.CleanUpColors(raceInfo, players);

                }

                if (callback != null) callback.Invoke();

            }, () => {

                if (callback != null) callback.Invoke();

            });

        }

        public void OnLoadLate(MapBaseInfo mapInfo, HeroInfo heroInfo, int skinIndex) {
            
            WindowSystemResources.Unload(this, this.viewResource);
            
        }

        public void OnUnload() {
            
            // Does nothing to recycle if OnLoad never spawned a view, because tempView is still null.
            if (this.tempView != null) this.tempView.Recycle();
            this.tempView = null;

        }

    }

}
