/*
 * Holds the per-bullet data of a battle: a BulletInfo scene object wraps a battle-state bullet
 * record and uses that record's Values as its own. Owner, tower charge info and flight data
 * therefore all read and write through the state record. Setting bulletState keeps values in step
 * with it, and ClearValue removes the record from the current battle's bullets before clearing
 * both. Values stores the attacking unit as an id and resolves it against the current battle on
 * each read.
 */
namespace BRINOLIO.Gameplay.Modules
{
    using System;
    using UnityEngine;
    using BRINOLIO.Gameplay.Modules.Units;
    using BRINOLIO.Extensions;
    using BRINOLIO.Gameplay.Scene;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Database.EnergySkills.Modificators;

    [Serializable]
    public class BulletInfo : SceneObjectInfo
    {
        public BulletInfo()
        {
            ME.WeakReferenceInfo.Register<BulletInfo>(this);
        }

        public BulletInfo(float radius) : base(radius)
        {
            ME.WeakReferenceInfo.Register<BulletInfo>(this);
        }

        BattleState.Bullets.Bullet _bulletState;
        /// <summary>
        /// Assigning a record also repoints values at that record's Values, and assigning null sets
        /// values to null. While values is null, towerChargeInfo, GetOwner and SetOwner throw, so a
        /// record must be assigned before they are used.
        /// </summary>
        public BattleState.Bullets.Bullet bulletState
        {
            get { return _bulletState; }
            set
            {
                _bulletState = value;
                values = _bulletState != null ? _bulletState.values : null;
            }
        }

        public PointsChargeTower towerChargeInfo
        {
            get { return values.towerChargeInfo; }
            set { values.towerChargeInfo = value; }
        }

        public Values values { get; private set; }

        public override Player GetOwner()
        {
            return values.owner;
        }

        public override void SetOwner(Player owner)
        {
            values.owner = owner;
        }

        /// <summary>
        /// The record is removed from the current battle's bullet collection before the reference
        /// is dropped, since after the null assignment there is nothing left to remove.
        /// </summary>
        public void ClearValue()
        {
            Battle.current.currentState.bullets.Remove(bulletState);
            bulletState = null;
        }

        [Serializable]
        public class Values : ValuesBase
        {
            public PointInfo point;
            public Player owner;
            /// <summary>
            /// -1 means no attacking unit; the attackingUnit setter writes -1 when given null.
            /// </summary>
            public int unitId = -1;
            public Vector2 firePoint;
            public Vector2 willAtPosition;
            public Vector2 startVelocity;
            public float fireMetersPerSecond;
            public float elapsedTime;
            public float flyTime;
            public BulletView bulletView;
            public float gravity;
            public Vector2 prevPosition;
            public IBulletCustomTarget customTarget;
            public PointsChargeTower towerChargeInfo;

            public Unit attackingUnit
            {
                // The unit object is not stored: each read looks up unitId in Battle.current, so
                // the result depends on which battle is current at the time of the call.
                get { return Battle.current.units.GetUnitById(unitId); }
                set
                {
                    if(value == null)
                    {
                        unitId = -1;
                        return;
                    }
                    unitId = value.uniqueId;
                }
            }

            /// <summary>
            /// unitId goes back to -1 rather than 0, matching its initializer, so a reset bullet
            /// reports no attacking unit.
            /// </summary>
            public void Reset()
            {
                point = null;
                owner = null;
                unitId = -1;
                firePoint = new Vector2();
                willAtPosition = new Vector2();
                startVelocity = new Vector2();
                fireMetersPerSecond = 0;
                elapsedTime = 0;
                flyTime = 0;
                bulletView = null;
                gravity = 0;
                prevPosition = new Vector2();
                customTarget = null;
                towerChargeInfo = null;
            }

            /// <summary>
            /// Copies field by field: the Vector2 fields are copied by value, while point, owner,
            /// bulletView, customTarget and towerChargeInfo end up shared with the source.
            /// </summary>
            public void CopyFrom(Values values)
            {
                point = values.point;
                owner = values.owner;
                unitId = values.unitId;
                firePoint = values.firePoint;
                willAtPosition = values.willAtPosition;
                startVelocity = values.startVelocity;
                fireMetersPerSecond = values.fireMetersPerSecond;
                elapsedTime = values.elapsedTime;
                flyTime = values.flyTime;
                bulletView = values.bulletView;
                gravity = values.gravity;
                prevPosition = values.prevPosition;
                customTarget = values.customTarget;
                towerChargeInfo = values.towerChargeInfo;
            }

            /// <summary>
            /// Only the unit id and flight values are printed; owner, views and targets are left
            /// out.
            /// </summary>
            public override string ToString()
            {
                return string.Format("unitId={0}, willAtPosition={1}, startVelocity={2}, fireMetersPerSecond={3}, elapsedTime={4}, flyTime={5}",
                    unitId, willAtPosition, startVelocity, fireMetersPerSecond, elapsedTime, flyTime);
            }
        }
    }
}
