/*
 * MonoBehaviour that exposes a Material and a ToadVisualizer as serialized fields.
 */
using BRINOLIO.Gameplay.Scene;
using UnityEngine;

namespace BRINOLIO.Database
{
    using UnityEngine.UI;
    public class MapMisc : MonoBehaviour
    {
        public Material material;
        public ToadVisualizer toad;
    }
}
