/*
 * Defines one building level in the upgrade graph, together with its cost, build time, visuals,
 * and the settings used by houses, towers, smithies and morale. Upgrade links come from a fixed
 * list, a single default upgrade and downgrade, and per-hero UpgradeItem entries that add to the
 * list or replace the default upgrade when the hero matches. Loading runs as a chain: first the
 * tower fire sound, then every Bottom with its sprite items, then the skins, and only after that
 * the caller's callback. OnLoadLate releases the bottom items' resource references but keeps their
 * instances, and OnUnload destroys what loading created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.Attributes;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Database
{
	public class BuildingParametersInfo : DatabaseItem<BuildingParametersInfo>, IProjectDependency
    {
        public class Comparer : IComparer<BuildingParametersInfo>
        {
            public int Compare(BuildingParametersInfo x, BuildingParametersInfo y)
            {
                if (ReferenceEquals(x, y) == true) return 0;
                if (ReferenceEquals(x, null) == true || ReferenceEquals(y, null) == true) return 0;

                // Uses the same ordering as BuildingInfo.Comparer but on this item's own level, so
                // ties return -1 in both orders.
                return (x.level <= y.level) ? -1 : 1;
            }

            public int GetHashCode(BuildingParametersInfo component)
            {
                if (ReferenceEquals(component, null) == true) return 0;

                return component.type.GetHashCode() + component.level.GetHashCode();
            }
        }

        /// <summary>
        /// An entry applies only when its heroInfo equals the hero passed to the upgrade methods.
        /// Several entries may match one hero, and the upgrades of all of them are added.
        /// </summary>
        [Serializable]
        public class UpgradeItem
        {
            [Header("Key")]
            public HeroInfo heroInfo;

            [Header("Values")]
            public BuildingParametersInfo replaceUpgrade;
            public BuildingParametersInfo[] upgrades;
        }

        [Header("Keys")]
        public PointInfo.Type type;

        public int level;

        [Header("Nodes")]
        [SerializeField]
        private BuildingParametersInfo[] upgrades = null;
        [SerializeField]
        private BuildingParametersInfo upgrade = null;
        [SerializeField]
        private BuildingParametersInfo downgrade = null;
        public UpgradeItem[] upgradeItems;

        [Header("Paramters")]
        public bool upgradeRestricted;

        /// <summary>
        /// BuildingInfo.CanBuildMaxCount treats a negative maxCount as no limit.
        /// </summary>
        public GDInt maxCount;

        public Database.Input.Action action;

        [Header("Building Info")]
        public GDInt cost;
        public float buildingTime;
        public int costGift;

        [Header("Visual")]
        public SkinsBuildingInfo skinsInfo = null;
        public Vector3 viewHudOffset;
        public Vector3 viewDominationOffset;
        public Vector3 viewKingOfTheHillOffset;

        public Bottom[] bottoms;
        public bool playUnitsAnimation = false;
        public float unitsAnimationRangeVelocity;
        public Vector2 soulsOffset;
        public float radius = 100f;
        public float soulsRadius = 50f;
        public Vector2 soulsRadiusScale = Vector2.one;
        public Vector2 shootProjectileOffset;

        public float moraleLostPoints = 0;
        [Header("Morale")]
        public float moraleCatchNeutralPoints = 1f;
        public float moraleCatchEnemyPoints = 1f;
        public float moraleUpgradePoints = 0;


        [Header("Smithy")]
        public float shieldGlobalPercent;
        public float damageGlobalPercent;

        [Header("Building")]
        public float shieldCoefficient = 1f;
        public Map.ZoneType excludeZoneType = Map.ZoneType.BlindZone;

        [Header("House")]
        public float increaseTime;
        public int maxValue;

        [Header("Tower")]
        public float firePerSecond;
        public float fireRange;
        public float fireMetersPerSecond = 1f;

        public float bulletGravity;
        public BulletView bulletViewSource;

        public AudioManager.State towerFireSFX;

        public AudioManager.State graveyardSFX;

        public BuildingParametersInfo GetUpgrade()
        {
            return this.upgrade;
        }

        /// <summary>
        /// Appends to output without clearing it, so callers that reuse a list must clear it first.
        /// The base upgrades come first, followed by the upgrades of each matching item in array
        /// order.
        /// </summary>
        public void GetUpgrades(HeroInfo heroInfo, List<BuildingParametersInfo> output)
        {
            output.AddRange(this.upgrades);
            for (int i = 0; i < this.upgradeItems.Length; ++i)
            {
                var item = this.upgradeItems[i];
                if (item.heroInfo == heroInfo)
                {
                    output.AddRange(item.upgrades);
                }
            }
        }

        /// <summary>
        /// Gives the same result as the overload above, but in a new list copied from upgrades, so
        /// changing the returned list leaves the stored array alone.
        /// </summary>
        public List<BuildingParametersInfo> GetUpgrades(HeroInfo heroInfo)
        {
            var list = this.upgrades.ToList();
            for (int i = 0; i < this.upgradeItems.Length; ++i)
            {
                var item = this.upgradeItems[i];
                if (item.heroInfo == heroInfo)
                {
                    list.AddRange(item.upgrades);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns true when the target is in the base upgrades or in the upgrades of any item for
        /// this hero, which is the same set GetUpgrades returns.
        /// </summary>
        public bool CanUpgradeTo(BuildingParametersInfo targetParametersInfo, HeroInfo heroInfo)
        {
            if (Array.IndexOf(this.upgrades, targetParametersInfo) >= 0) return true;

            for (int i = 0; i < this.upgradeItems.Length; ++i)
            {
                var item = this.upgradeItems[i];
                if (item.heroInfo == heroInfo && Array.IndexOf(item.upgrades, targetParametersInfo) >= 0) return true;
            }

            return false;
        }

        /// <summary>
        /// The first item in array order that has a non-null replaceUpgrade for this hero wins.
        /// Items for the hero without a replaceUpgrade are skipped, and when nothing matches, the
        /// default upgrade is returned.
        /// </summary>
        public BuildingParametersInfo GetUpgrade(HeroInfo heroInfo)
        {
            for (int i = 0; i < this.upgradeItems.Length; ++i)
            {
                var item = this.upgradeItems[i];
                if (item.replaceUpgrade != null && item.heroInfo == heroInfo)
                {
                    return item.replaceUpgrade;
                }
            }

            return this.upgrade;
        }

        public BuildingParametersInfo GetDowngrade()
        {
            return this.downgrade;
        }

        /// <summary>
        /// Rebuilds the spawned sprites for one bottom variant. An index outside bottoms returns
        /// currentList untouched and keeps the old sprites. Otherwise every old sprite is recycled,
        /// the list is cleared, and one sprite is spawned per item of bottoms[index]. The list
        /// passed in is the one returned.
        /// </summary>
        public List<SpriteRenderer> ApplyBottom(SpriteRenderer imageSource, List<SpriteRenderer> currentList, int index, Color color)
        {
            if (index < 0 || index >= this.bottoms.Length) return currentList;

            for (int i = 0; i < currentList.Count; ++i)
            {
                var image = currentList[i];
                image.Recycle();
            }

            currentList.Clear();

            for (int i = 0; i < this.bottoms[index].items.Length; ++i)
            {
                var image = imageSource.Spawn();
                var item = this.bottoms[index].GetItem(i);
                image.sprite = item.GetView().sprite;
                // The item tint multiplies the given color channel by channel, so a white item
                // keeps the color as passed and an item alpha of 0.5 halves the result's alpha.
                image.color = color * item.color;
                // sortingLayer is stored as a long and cast to int for the renderer.
                image.sortingLayerID = (int)item.sortingLayer;
                // The following line casts the spawned transform to RectTransform, which throws
                // InvalidCastException when the spawned object has a plain Transform.
                image.sortingOrder = item.sortingOrder;
                ((RectTransform)image.transform).anchoredPosition3D = new Vector3(item.offset.x, item.offset.y, item.offset.z);
                currentList.Add(image);
            }

            return currentList;
        }

        public PointView GetView(HeroInfo heroInfo, int skinIndex)
        {
            return this.skinsInfo.GetView(heroInfo, skinIndex);
        }

        [Serializable]
        public class Bottom : ILoadableObject
        {
            /// <summary>
            /// Loads its sprite through the reference-counted resource system and keeps its own
            /// instantiated copy in tempView. OnLoadLate releases the resource reference while the
            /// copy stays. tempView is not serialized and remains unset until OnLoad succeeds.
            /// </summary>
            [Serializable]
            public class Item : ILoadableObject, ILoadableResource, IResourceReference
            {
                public ResourceAuto spriteResource;
                [NonSerialized]
                public SpriteReference tempView;
                public Color color = Color.white;
                public Vector3 offset;
                public long sortingLayer;
                public int sortingOrder;

                public ResourceBase GetResource()
                {
                    return this.spriteResource;
                }

                public SpriteReference GetView()
                {
                    return this.tempView;
                }

                public void OnLoad(Action callback)
                {
                    // On failure, a warning is logged and callback still runs, so a missing sprite
                    // does not stall the load sequence, and tempView is left as it was.
                    WindowSystemResources.LoadRefCounter<SpriteReference>(this, asset =>
                    {
                        this.tempView = Instantiator.Instantiate(asset, true);

                        if (callback != null) callback();
                    }, () =>
                    {
                        Debug.LogWarning("Loading Bottom Failed at path: " + this.spriteResource.assetPath);
                        if (callback != null) callback();
                    }, true);
                }

                public void OnLoadLate()
                {
                    WindowSystemResources.Unload(this, this.spriteResource, false);
                }

                public void OnUnload()
                {
                    // Destroys the copy made in OnLoad and clears the field, so GetView returns
                    // null afterwards.
                    Instantiator.Destroy(this.tempView);
                    this.tempView = null;
                }

                public void Validate()
                {

                }
            }

            public Item[] items;

            public Item GetItem(int subIndex)
            {
                return this.items[subIndex];
            }

            /// <summary>
            /// Gives each item its continuation c and passes callback to CallInSequence, so
            /// callback runs once the items report back through c.
            /// </summary>
            public void OnLoad(Action callback)
            {
                ME.Utilities.CallInSequence(callback, this.items, (item, c) =>
                {
                    item.OnLoad(c);

                }, false);
            }

            public void OnLoadLate()
            {
                for (int i = 0; i < this.items.Length; ++i) this.items[i].OnLoadLate();
            }

            public void OnUnload()
            {
                for (int i = 0; i < this.items.Length; ++i) this.items[i].OnUnload();
            }

            public void Validate()
            {
                for (int i = 0; i < this.items.Length; ++i) this.items[i].Validate();
            }
        }


        /// <summary>
        /// callback is handed on to skinsInfo.OnLoad, so it fires only after the sound, every
        /// bottom and then the skins have loaded.
        /// </summary>
        public void OnLoad(RaceInfo raceInfo, Gameplay.Player[] players, HeroInfo heroInfo, int skinIndex, System.Action callback)
        {
            this.towerFireSFX.OnLoad(() =>
            {
                ME.Utilities.CallInSequence(() => this.skinsInfo.OnLoad(raceInfo, players, heroInfo, skinIndex, callback), this.bottoms, (item, c) =>
                {
                    item.OnLoad(c);
                }, false);
            });
        }

        /// <summary>
        /// Bottoms release their sprite resources before the skins' late step, and their
        /// instantiated copies stay until OnUnload.
        /// </summary>
        public void OnLoadLate(MapBaseInfo mapInfo, HeroInfo heroInfo, int skinIndex)
        {
            for (int i = 0; i < this.bottoms.Length; ++i) this.bottoms[i].OnLoadLate();

            this.skinsInfo.OnLoadLate(mapInfo, heroInfo, skinIndex);
        }

        public void OnUnload()
        {
            this.towerFireSFX.OnUnload();
            this.skinsInfo.OnUnload();

            for (int i = 0; i < this.bottoms.Length; ++i) this.bottoms[i].OnUnload();
        }
    }
}
