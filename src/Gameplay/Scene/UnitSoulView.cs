/*
 * A scene view for a soul: it copies y into z so depth follows vertical position, then notifies
 * its info object of the move.
 */
namespace BRINOLIO.Gameplay.Scene {
    using BRINOLIO.Extensions;
    using UnityEngine;
    using UnityEngine.Extensions;
    using UnityEngine.UI;

    public class UnitSoulView : SceneObject {

        public RectTransform targetPoint;
        public SpriteRenderer spriteRenderer;

        public override void SetPosition(Vector2 position) {
            
            this.targetPoint.anchoredPosition3D = new Vector3(position.x, position.y, position.y);
            this.info.OnPositionChanged();
            
        }

    }

}
