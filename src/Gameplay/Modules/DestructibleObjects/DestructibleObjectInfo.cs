/*
 * Represents one destructible wall in a battle. Its hp and destroy timer are not stored on the
 * object: the properties read and write the entry at index in the current battle state. They
 * therefore follow whichever state is current, and RestoreState re-syncs the view and routes after
 * that state changes. Each projectile hit removes one hp, and route lockers are re-checked when hp
 * reaches zero. They are re-checked again when the destroy timer, advanced each tick, runs out.
 * Capturing a configured set of points by one owner destroys the object at once.
 */
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using BRINOLIO.Extensions;
using ME;
using System.Linq;
namespace BRINOLIO.Gameplay.Modules.DestructibleObjects
{
    public class DestructibleObjectInfo : BRINOLIO.Gameplay.Modules.SceneObjectInfo, ISceneObject, IBulletCustomTarget
    {
        public enum Type
        {
            Wall1,
            Wall2,
            Wall3,
            Wall4,
            Wall5,
            Wall6,
            Wall7,
            Wall8,
            Wall9
        }

        /// <summary>
        /// Per-object state held in the battle state. CopyFrom copies both hp and destroyTimer.
        /// </summary>
        public class Values : ValuesBase
        {
            public float hp;
            public float destroyTimer;

            public Values() { }

            public void CopyFrom(Values values)
            {
                this.hp = values.hp;
                this.destroyTimer = values.destroyTimer;
            }
        }

        public DestructibleObject viewController;
        public readonly int index;
        public readonly MapDestructibleObjectsModule.DestructibleObjectInfo info;
        public readonly BRINOLIO.Database.DestructionObjectBuildingInfo destructionObjectBuildingInfo;
        public readonly Type objectType;
        public DestructibleObjectInfo(int index, DestructibleObject viewController, MapDestructibleObjectsModule.DestructibleObjectInfo info, BRINOLIO.Database.DestructionObjectBuildingInfo destructionObjectBuildingInfo) : base()
        {
            WeakReferenceInfo.Register<DestructibleObjectInfo>(this);
            this.index = index;
            this.viewController = viewController;
            this.info = info;
            this.destructionObjectBuildingInfo = destructionObjectBuildingInfo;
            // These setters write into the state entry found by index, so index must be set first,
            // and that entry must already exist in the current state.
            this.hp = this.info.hp;
            this.destroyTimer = this.info.destroyDuration;
            this.objectType = this.info.objectType;
            // The view is initialised after hp is set, so its first RefreshHp shows the configured
            // value.
            this.viewController.Init(this);
            viewController.RefreshHp();
        }
        /// <summary>
        /// Looked up again on every access, so no copy of the state is kept on this object.
        /// </summary>
        public Values values { get { return Battle.current.currentState.destructibleObjects.Get(this.index).values; } }
        public float hp { get { return this.values.hp; } private set { this.values.hp = value; } }
        public float destroyTimer { get { return this.values.destroyTimer; } private set { this.values.destroyTimer = value; } }
        /// <summary>
        /// The object is a target only while alive and not flagged to ignore tower damage.
        /// </summary>
        public bool isAbleForAttack { get { return this.hp > 0 && !this.info.ignoreTowersDamage; } }
        public Vector2 towerShift { get { return Vector2.zero; } }
        public bool isNeedInPrediction { get { return false; } }
        public Vector2 velocity { get { return Vector2.zero; } }
        public override void SetOwner(Player owner) { }
        public override Player GetOwner()
        {
            return null;
        }
        public Vector2 GetPosition()
        {
            return this.viewController.GetPosition();
        }
        /// <summary>
        /// Returns a random point in the footprint rectangle centred on the object. For example,
        /// width 4 and height 2 give offsets between -2 and 2 in x and between -1 and 1 in y.
        /// </summary>
        public Vector2 GetRangePosition()
        {
            Vector2 position = this.GetPosition();
            float width = this.destructionObjectBuildingInfo.width / 2;
            float height = this.destructionObjectBuildingInfo.height / 2;
            float dX = Random.GetFloat(-width, width);
            float dY = Random.GetFloat(-height, height);
            return position + new Vector2(dX, dY);
        }
        public bool IsWillBeAbleInTime(float t)
        {
            return true;
        }
        /// <summary>
        /// The object never moves, so the predicted position is the current one.
        /// </summary>
        public Vector2 GetPositionForTimeFromNow(float t)
        {
            return this.GetPosition();
        }
        public void SetCustomTimeToBullet(float time)
        {
        }
        public bool GetCustomTimeToBullet(out float time)
        {
            time = 0;
            return false;
        }

        public void Reset()
        {
            this.hp = this.info.hp;
            this.viewController.OnReset();
        }

        /// <summary>
        /// Each hit removes exactly 1 hp, whatever the projectile. For example, hp 3 takes three
        /// hits, and the third, reaching 0, re-checks route lockers. A destroyed object ignores
        /// further hits.
        /// </summary>
        public void OnProjectileAttack(Vector2 position)
        {
            if (this.hp <= 0f)
            {
                return;
            }
            float oldValue = this.hp;
            this.hp -= 1;
            this.viewController.OnHpChanged(oldValue, this.hp);
            this.viewController.ShowBulletEffect(position);
            this.viewController.RefreshHp();
            if (this.hp > 0)
            {
                return;
            }
            this.RefreshRouteLockers();
        }

        private void RefreshRouteLockers()
        {
            var routes = Battle.current.routes.GetList();
            for (int i = 0; i < routes.Count; i++)
            {
                routes[i].CheckLockers();
            }
        }

        public void RestoreState()
        {
            this.viewController.RefreshHp();
            this.RefreshRouteLockers();
        }

        public void AdvanceTick(float deltaTime)
        {
            this.UpdateDestroyTimer(deltaTime);
        }

        /// <summary>
        /// Counts down only once hp is gone and only while the timer is positive, so the locker
        /// refresh happens once. For example, timer 0.3 with steps of 0.2 goes to 0.1, then to -0.1
        /// and refreshes; later ticks stop at the &lt;= 0 check.
        /// </summary>
        private void UpdateDestroyTimer(float deltaTime)
        {
            if (this.hp > 0)
            {
                return;
            }
            if (this.destroyTimer <= 0)
            {
                return;
            }
            this.destroyTimer -= deltaTime;
            if (this.destroyTimer > 0f)
            {
                return;
            }
            this.RefreshRouteLockers();
        }
        /// <summary>
        /// Does nothing once the object is destroyed or when no capture sets are configured.
        /// </summary>
        public void OnOwnerChanged(BRINOLIO.Gameplay.Modules.Gameplay.PointInfo pointInfo, Player oldOwner, Player newOwner)
        {
            if (this.hp <= 0)
            {
                return;
            }
            if (this.info.destructIfCatched == null || this.info.destructIfCatched.Length == 0)
            {
                return;
            }

            // Groups the indices of all owned capture points by their current owner; neutral
            // points (null owner) are skipped.
            var list = new System.Collections.Generic.Dictionary<Player, System.Collections.Generic.List<int>>();
            var points = Battle.current.gameplay.points;
            for (int i = 0; i < points.Count; i++)
            {
                System.Collections.Generic.List<int> list2 = null;
                var point = points[i];
                var owner = point.GetOwner();
                if (owner == null)
                {
                    continue;
                }
                if (!list.TryGetValue(owner, out list2))
                {
                    list2 = new System.Collections.Generic.List<int>();
                    list[owner] = list2;
                }
                list2.Add(point.index);
            }
            // Destroys the object if any single owner holds every point index of any configured
            // set; the first match sets hp to 0 and stops. An entry with an empty indices array
            // matches any owner holding at least one point, because All is true on an empty
            // sequence.
            var destructIfCatched = this.info.destructIfCatched;
            foreach (var indices in list.Values)
            {
                for (int j = 0; j < destructIfCatched.Length; j++)
                {
                    var temp = destructIfCatched[j];
                    var indices2 = temp.indices;
                    if (indices2 == null)
                    {
                        continue;
                    }
                    if (indices2.All((x => indices.Contains(x) == true)))
                    {
                        var oldValue = this.hp;
                        this.hp = 0f;
                        this.viewController.OnHpChanged(oldValue, this.hp);
                        this.viewController.RefreshHp();
                        this.RefreshRouteLockers();
                        return;
                    }
                }
            }
        }

    }
}
