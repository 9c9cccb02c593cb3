namespace BRINOLIO.Extensions
{
    /// <summary>
    /// An object kept in a per-type pool (bullets, souls, network objects). Items are taken with
    /// Spawn and given back with Recycle; the pools live until Pool.Clear at the end of a battle.
    /// </summary>
    public abstract class PoolItem
    {
        /// <summary>
        /// Set while the item waits in its pool, so a second Recycle of the same item does nothing.
        /// </summary>
        internal bool isInPool;

        /// <summary>
        /// Fills the pool of T up to capacity items; a pool that already holds that many is left
        /// as it is.
        /// </summary>
        public static void CreatePool<T>(int capacity) where T : PoolItem, new()
        {
            Pool.CreatePool<T>(capacity);
        }

        /// <summary>
        /// Takes an item of T from its pool, creating the pool with capacity items when there is
        /// none yet; an empty pool gives a new item.
        /// </summary>
        public static T Spawn<T>(int capacity) where T : PoolItem, new()
        {
            return Pool.Spawn<T>(capacity);
        }

        /// <summary>
        /// Called each time the item is handed out by Spawn, before the caller sets it up.
        /// </summary>
        public virtual void OnNewPool()
        {
        }

        /// <summary>
        /// Gives the item back to the pool of its type.
        /// </summary>
        public void Recycle()
        {
            Pool.Recycle(this);
        }
    }
}
