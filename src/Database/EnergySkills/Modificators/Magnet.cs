/*
 * Moves a point in a straight line from a unit's position toward a target point, with a speed that
 * builds up over time, and pools the per-movement records. Magnet holds the shared MagnetData
 * tuning and an ObjectPool of MagnetInfo records. Allocate sets each record's back-reference to
 * its Magnet, which SetTarget, AdvanceTick, Clone and Deallocate all rely on. A record is used in
 * this order: Allocate, SetTarget, then AdvanceTick each tick with GetPosition and isComplete read
 * as needed, and finally Deallocate. Unload drops the pool, so Allocate and Deallocate must not be
 * called after it.
 */
#pragma warning disable
using System;
using BRINOLIO.Gameplay;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Random = UnityEngine.Random;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Skills;
using BRINOLIO.Extensions;
using ME;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Modules.VisualEffects;
using BRINOLIO.Gameplay.Scene;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.GameData;
using UnityEngine.UI.Windows.Plugins.Localization;
using Debug = UnityEngine.Debug;

namespace BRINOLIO.Database.EnergySkills.Modificators
{

    public class Magnet
    {
     
        public class MagnetInfo : IntrusiveList<MagnetInfo>.Item
        {

            /// <summary>
            /// Set only by Magnet.Allocate; SetTarget and AdvanceTick dereference it, so a record
            /// must come from Allocate before use.
            /// </summary>
            public Magnet magnet;
            public PointInfo target;
            public             Vector2      startPosition;
            public             float        distance;
            public             float        way;
            public             float        velocity;

            public MagnetInfo()
            {

                WeakReferenceInfo.Register(this);

            }

            /// <summary>
            /// way and distance start equal at zero when the target sits on the unit, so such a
            /// movement is complete right after SetTarget.
            /// </summary>
            public bool isComplete => this.way >= this.distance;

            public void SetTarget(Unit unit, PointInfo targetPoint)
            {

                this.target = targetPoint;

                this.startPosition = unit.position;
                // Distance is measured once here, but GetPosition lerps toward the target's
                // current position, so a moving target changes the end point without changing how
                // far the record travels.
                this.distance = (targetPoint.position - this.startPosition).magnitude;
                this.velocity = this.magnet.magnetData.startVelocity;
                this.way = 0f;

            }

            public void AdvanceTick(float deltaTime)
            {

                // With acceleration 500 and deltaTime 0.02, velocity grows by 10 per tick.
                this.velocity += this.magnet.magnetData.acceleration * deltaTime;
                // A bound of zero or below, such as the default -1, switches that clamp off.
                if (this.magnet.magnetData.minVelocity > 0f) this.velocity = Mathf.Max(this.velocity, this.magnet.magnetData.minVelocity);
                if (this.magnet.magnetData.maxVelocity > 0f) this.velocity = Mathf.Min(this.velocity, this.magnet.magnetData.maxVelocity);
                this.way += this.velocity * deltaTime;

            }

            public Vector2 GetPosition()
            {

                // With way 30 and distance 120, fac is 0.25; a way past the distance clamps to 1,
                // and a zero distance gives 1 at once.
                var fac = this.distance > 0f ? Mathf.Clamp(this.way, 0f, this.distance) / this.distance : 1f;
                var pos = Vector2.Lerp(this.startPosition, this.target.position, fac);
                return pos;

            }

            public MagnetInfo Clone()
            {

                // A record that did not come from a Magnet has no pool to clone into, so null is
                // returned.
                if (this.magnet == null) return null;
                
                var magnetInfo = this.magnet.Allocate();
                magnetInfo.target = this.target;
                magnetInfo.startPosition = this.startPosition;
                magnetInfo.distance = this.distance;
                magnetInfo.way = this.way;
                magnetInfo.velocity = this.velocity;
                return magnetInfo;

            }

            public void Deallocate()
            {

                this.magnet.Deallocate(this);

            }

            /// <summary>
            /// Returns the old dest to its pool and gives dest its own pooled copy of src, or null
            /// when src is null.
            /// </summary>
            public static void CopyFrom(ref MagnetInfo dest, MagnetInfo src)
            {

                if (dest != null) dest.Deallocate();
                if (src == null)
                {

                    dest = null;
                    return;

                }

                dest = src.Clone();

            }

            /// <summary>
            /// Hands src over without copying, so dest and src become the same record after the old
            /// dest is released.
            /// </summary>
            public static void MoveFrom(ref MagnetInfo dest, MagnetInfo src)
            {

                if (dest != null) dest.Deallocate();
                dest = src;

            }
            
         
        }
        
        [Serializable]
        public class MagnetData
        {
         
            public float        startVelocity;
            public float        acceleration = 500f;
            /// <summary>
            /// -1 means no lower bound; see AdvanceTick.
            /// </summary>
            public float        minVelocity  = -1f;
            public float        maxVelocity  = -1f;
            
        }
        
        public readonly MagnetData magnetData;
        private ObjectPool<MagnetInfo> magnetInfoPool = new ObjectPool<MagnetInfo>(10);

        public Magnet(MagnetData magnetData)
        {

            this.magnetData = magnetData;

        }

        public void Unload()
        {

            this.magnetInfoPool = null;

        }
        
        public MagnetInfo Allocate()
        {

            var magnetInfo = this.magnetInfoPool.Allocate();
            magnetInfo.magnet = this;
            return magnetInfo;

        }

        public void Deallocate(MagnetInfo magnetInfo)
        {

            this.magnetInfoPool.Deallocate(magnetInfo);

        }

    }
    
}
