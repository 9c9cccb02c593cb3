using UnityEngine;

namespace BRINOLIO.Gameplay.Scene
{
    /// <summary>
    /// An object on the battle field with a position, such as a point or a destructible object;
    /// skill effects are drawn at that position.
    /// </summary>
    public interface ISceneObject
    {
        Vector2 GetPosition();
    }
}
