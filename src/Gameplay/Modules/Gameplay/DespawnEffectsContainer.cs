/*
 * Serializable plain class, not a component, holding despawn effect holders.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay
{
    [System.Serializable]
    public class DespawnEffectsContainer
    {
        public DespawnEffectHolder[] despawnEffectHolders;
    }
}
