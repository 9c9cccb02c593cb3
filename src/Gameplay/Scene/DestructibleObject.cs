/*
 * Scene object for a destructible map object, linking its runtime info, its map entry, and its
 * visual component. Init(SceneObjectInfo) casts the info, takes the map entry from it, builds the
 * visual, and places the object at the map position. The two-argument Init takes both explicitly
 * and places the object without building a visual. The remaining methods forward state changes to
 * the visual.
 */
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using BRINOLIO.Gameplay.Scene.Components;
using BRINOLIO.Gameplay.Scene.Shadows;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay.Scene
{
    using Database.Map;
    using BRINOLIO.Database;
    using UnityEngine.Extensions;

    [System.Serializable]
    public class DestructibleObject : SceneObject
    {
        public MapDestructibleObjectsModule.DestructibleObjectInfo destructibleObjectMapInfo { get; private set; }
        public DestructibleObjectInfo destructibleObjectInfo { get; private set; }

        public Components.DestructibleObjectVisualComponent visual;

        public override void Init(SceneObjectInfo info)
        {
            base.Init(info);
            this.destructibleObjectInfo = info as BRINOLIO.Gameplay.Modules.DestructibleObjects.DestructibleObjectInfo;

            // An info of another type leaves the base initialised but skips the view setup and
            // positioning, and leaves the map info property unchanged.
            if (this.destructibleObjectInfo == null) return;
            this.destructibleObjectMapInfo = this.destructibleObjectInfo.info;

            this.visual.InitView(this);
            // SetPosition calls info.OnPositionChanged, so base.Init must have stored the info
            // first.
            this.SetPosition(this.destructibleObjectMapInfo.position);
        }

        public void Init(DestructibleObjectInfo info, MapDestructibleObjectsModule.DestructibleObjectInfo mapInfo)
        {
            base.Init(info);
            this.destructibleObjectInfo = info;
            this.destructibleObjectMapInfo = mapInfo;
            this.SetPosition(this.destructibleObjectMapInfo.position);
        }

        public void OnDestructed()
        {
            this.visual.OnDestructed();
        }

        public void OnReset()
        {
            this.visual.OnReset();
        }

        public void RefreshHp()
        {
            this.visual.RefreshHp();
        }

        public void OnHpChanged(float prevHp, float currentHp)
        {
            this.visual.OnHpChanged(prevHp, currentHp);
        }

        public void ShowBulletEffect(Vector2 position)
        {
            this.visual.ShowBulletEffect(position);
        }
    }
}
