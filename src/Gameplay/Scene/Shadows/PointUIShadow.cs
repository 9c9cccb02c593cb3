/*
 * A shadow for a point object that takes its position from the scene object passed to
 * UpdateShadow. It draws no sprite and uses zero offset and pivot.
 */
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene.Shadows
{
    public class PointUIShadow : UIShadow
    {
        private SceneObject sceneObject;

        public void UpdateShadow(PointInfo pointInfo, SceneObject sceneObject)
        {
            this.sceneObject = sceneObject;
            // Flags the shadow for redraw after the source object changes.
            SetDirty();
        }

        public override bool IsInited()
        {
            bool bInit = true;
            // The shadow is ready only when a scene object is set and reports itself initialised.
            // GetPosition dereferences sceneObject, so it relies on this check passing first.
            return (sceneObject != null && sceneObject.IsInited() == bInit);
        }

        public override Vector2 GetPosition() => sceneObject.GetPosition();
        public override Sprite GetSprite(out Vector2 size)
        {
            size = Vector2.zero;
            return null;
        }
        public override void GetOffsetAndPoint(out Vector2 pixelsOffset, out Vector2 pivotPoint)
        {
            pixelsOffset = Vector2.zero;
            pivotPoint = Vector2.zero;
        }
    }
}
