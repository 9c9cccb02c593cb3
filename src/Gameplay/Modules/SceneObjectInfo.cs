/*
 * Abstract networked base for battle objects, giving each a radius (160 by default, read through
 * the virtual GetRadius) and owner hooks. SetOwnerInfo looks the owner up among the current
 * battle's players and passes it to the abstract SetOwner. The virtual On methods are empty hooks
 * for subclasses.
 */
namespace BRINOLIO.Gameplay.Modules
{
    using ME;
    using BRINOLIO.Gameplay.Modules;
    using UnityEngine;
    using UnityEngine.Extensions;

    public abstract class SceneObjectInfo : BRINOLIO.Managers.Multiplayer.NetworkObject
    {
        [Header("Base")]
        public float radius = 160f;

        public SceneObjectInfo() { }
        public SceneObjectInfo(float radius) { this.radius = radius; }

        public Battle GetBattle()
        {
            return Battle.current;
        }

        public void SetOwnerInfo(Database.PlayerInfo ownerInfo)
        {
            // Depends on Battle.current being set; otherwise this dereferences null.
            var owner = GetBattle().players.GetByInfo(ownerInfo);
            this.SetOwner(owner);
        }

        public abstract void SetOwner(Player owner);
        public abstract Player GetOwner();

        public virtual float GetRadius()
        {
            return this.radius;
        }

        public virtual Vector2 GetShootProjectileOffset()
        {
            return Vector2.zero;
        }

        public virtual void OnPositionChanged() { }
        public virtual void OnOwnerChanged(Player oldOwner, Player newOwner) { }
        public virtual void OnDeserializedModule() { }
    }
}
