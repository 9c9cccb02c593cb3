using UnityEngine;

namespace BRINOLIO.Gameplay.Scene
{
    using UnityEngine.UI; using UnityEngine.UI.Extensions;
    /// <summary>
    /// Scene object with no behaviour beyond SceneObject.
    /// </summary>
    public class Obstacle : SceneObject
    {

    }
}
