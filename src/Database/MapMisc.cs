using BRINOLIO.Gameplay.Scene;
using UnityEngine;

namespace BRINOLIO.Database
{
    using UnityEngine.UI; using UnityEngine.UI.Extensions;
    /// <summary>
    /// Holds a map material and toad visualizer reference set in the inspector.
    /// </summary>
    public class MapMisc : MonoBehaviour
    {
        public Material material;
        public ToadVisualizer toad;
    }
}
