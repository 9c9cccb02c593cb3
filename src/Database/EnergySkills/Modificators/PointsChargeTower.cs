/*
 * Charge tower modificator info on points. Explode kills every unit within killFilter's range of a
 * position across all unit groups and plays a pooled explosion effect there. The effect is loaded
 * through the window system's resource loader during OnLoad, instantiated once and kept inactive.
 * Its resource reference is released in OnLoadLate, and the instance is cleared from the pool and
 * destroyed in OnUnload. The modificator itself only asks for the pool on every tick.
 */
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PointsChargeTower : SkillPointModificatorInfoBase,
        ILoadableObject, ILoadableResource, IResourceReference,
        IModifiableEffectForce
    {
        [Header("Explosion")]
        public SkillFilterBase killFilter;
        public BulletView bulletViewSource;

        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto explosionEffectResource;

        /// <summary>
        /// Holds the resource while it loads so GetResource can hand it to the loader; cleared
        /// after loading ends either way.
        /// </summary>
        [System.NonSerialized]
        private ResourceAuto tempResource;

        public SkillVisualEffect explosionEffectView { get; private set; }

        public override ModificatorBase Create()
        {
            return new Modificator(this);
        }

        public void Explode(Vector2 position, Player owner)
        {
            // Without a filter nothing is killed and no effect plays.
            if (this.killFilter == null) return;

            var groups = Battle.current.units.groups;
            for (var group = groups.first; group != null; group = group.next)
            {
                Unit sibling;
                var unit = group.units.first;
                while (unit != null)
                {
                    sibling = unit;
                    // The next unit is taken before the kill, so the walk does not depend on the
                    // killed unit's link.
                    unit = unit.next;

                    if (this.killFilter.InRange(sibling.position, position) == false) continue;

                    sibling.Kill(PlayerStatistic.Key.UnitsKilledByPlayerSkills, false);
                }
            }

            this.StartExplosionEffect(position, owner);
        }
        
        private void StartExplosionEffect(Vector2 position, Player owner)
        {
            // With no loaded effect there is no visual, while the kills still happen.
            if (explosionEffectView == null) return;

            var module = Battle.current.visualEffects;
            module.StartVisualEffect(owner, explosionEffectView, position, -1f, false);
        }

        public void CreatePool()
        {
            var root = Battle.current.GetRoot().GetWindow().transform;
            // One pooled instance, parented under the battle root window.
            this.explosionEffectView.CreatePool(1, root);
        }

        public override void OnLoad(System.Action callback)
        {
            var loadCallback = new System.Action(() =>
            {
                // Base loading runs only after the sequence over the resources has finished.
                base.OnLoad(callback);
            });

            var sequenced = new[]
            {
                this.explosionEffectResource,
            };

            int index = 0;
            // Loads each resource in turn; this object is passed as the reference, and GetResource
            // answers with tempResource during the load.
            ME.Utilities.CallInSequence(loadCallback, true, (item, c) =>
            {
                this.tempResource = item;

                ++index;
                WindowSystemResources.LoadRefCounter<SkillVisualEffect>(this, asset =>
                {
                    // Index 1 is the first resource, the explosion effect; it is instantiated only
                    // if no view exists yet, and kept inactive.
                    if (index == 1)
                    {
                        if (this.explosionEffectView == null)
                        {
                            this.explosionEffectView = asset.Instantiate();
                            this.explosionEffectView.gameObject.SetActive(false);
                        }
                    }

                    this.tempResource = null;
                    if (c != null) c();
                }, () =>
                {
                    // Failure also clears tempResource and calls the continuation so the sequence
                    // does not stall.
                    this.tempResource = null;
                    if (c != null) c();
                }, true);
            }, sequenced);
        }

        public override void OnUnload()
        {
            base.OnUnload();

            // The pool is cleared before the view itself is destroyed.
            if (this.explosionEffectView != null)
            {
                this.explosionEffectView.ClearPool();
                this.explosionEffectView.Destroy();
            }
            this.explosionEffectView = null;
        }

        public override void OnLoadLate()
        {
            base.OnLoadLate();

            WindowSystemResources.Unload(this, this.explosionEffectResource);
        }

        public void Validate() { }

        public ResourceBase GetResource()
        {
            return this.tempResource;
        }

        /// <summary>
        /// All three force properties read and write the same killFilter.startRange.
        /// </summary>
        public float effectForce
        {
            get { return this.killFilter.startRange; }
            set { this.killFilter.startRange = value; }
        }

        public float effectForceFromValue
        {
            get { return this.killFilter.startRange; }
            set { this.killFilter.startRange = value;}
        }

        public float effectForceToValue
        {
            get { return this.killFilter.startRange; }
            set { this.killFilter.startRange = value; }
        }

        public class Modificator : PointsModificatorBase
        {
            public readonly PointsChargeTower info;

            public Modificator(PointsChargeTower info) : base(info)
            {
                this.info = info;
            }

            public override void AdvanceTick(float deltaTime)
            {
                base.AdvanceTick(deltaTime);

                // Requests the pool on every tick.
                this.info.CreatePool();
            }
        }
    }
}
