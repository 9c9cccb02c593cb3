/*
 * SceneObject subtype that adds no behaviour of its own.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene
{
    using UnityEngine.UI;
    public class Obstacle : SceneObject
    {

    }
}
