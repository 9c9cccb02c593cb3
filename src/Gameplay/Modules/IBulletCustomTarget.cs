using UnityEngine;

namespace BRINOLIO.Gameplay.Modules {

    /// <summary>
    /// Something other than a unit a tower can shoot at. The tower aims at the range position
    /// (with the target's shift), leads a moving target by its velocity when it needs prediction,
    /// and tells the target when the bullet will land and where it hit.
    /// </summary>
    public interface IBulletCustomTarget {

        Vector2 towerShift { get; }

        bool isNeedInPrediction { get; }

        Vector2 velocity { get; }

        Vector2 GetRangePosition();

        bool IsWillBeAbleInTime(float t);

        Vector2 GetPositionForTimeFromNow(float t);

        void SetCustomTimeToBullet(float time);

        bool GetCustomTimeToBullet(out float time);

        void OnProjectileAttack(Vector2 position);

    }

}
