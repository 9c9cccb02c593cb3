/*
 * Scene component describing a despawn effect by type, building levels and duration, default 3;
 * Play passes the holder to the current battle's pointFire module to start it.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay
{
    [System.Serializable]
    public class DespawnEffectHolder : MonoBehaviour
    {
        public enum EffectType
        {
            HouseMain = 0,
            HouseSmall = 1,
            Smithy = 2,
            Tower = 3,
            Special = 4
        }

        public EffectType effectType;

        public System.Collections.Generic.List<int> levels;

        public float duration = 3f;

        public void Play()
        {
            Battle.current.gameplay.pointFire.StartDespawnEffect(this);
        }
    }
}
