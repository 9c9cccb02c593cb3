/*
 * Scene component holding an Inspector-assigned array of despawn effect holders.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay
{
    public class DespawnEffectLinker : MonoBehaviour
    {
        public DespawnEffectHolder[] holders;
    }
}
