/*
 * Window component that owns the spawned visual for one destructible object. InitView recycles any
 * previous view, then spawns the map's tempView prefab under itself, copies the prefab's
 * transform, and snaps it to zero size and position. The other methods forward hp changes and
 * bullet effects to that view, reading hp from the stored object info.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay.Scene.Components
{

    public class DestructibleObjectVisualComponent : WindowComponent
    {
        DestructibleObjectView currentView;
        DestructibleObjectInfo currentObject;

        public void InitView(DestructibleObject destructibleObject)
        {
            // The old view is reset and deactivated before Recycle, so it goes back to the pool in
            // its default, hidden state.
            if (this.currentView != null)
            {
                this.currentView.ResetToDefault();
                this.currentView.gameObject.SetActive(false);
                this.currentView.Recycle();
                this.currentView = null;
            }

            this.currentObject = destructibleObject.destructibleObjectInfo;
            var parameters = this.currentObject.destructionObjectBuildingInfo.parameters;

            var sceneVisualObject = parameters.tempView;
            // With no tempView configured, currentView stays null, and the hp and
            // effect calls would then fail.
            if (sceneVisualObject == null) return;
            this.currentView = sceneVisualObject.Spawn(sceneVisualObject.transform.position);
            this.currentView.SetParent(this.transform);
            this.currentView.SetTransformAs(sceneVisualObject);
            var rectTransform = this.currentView.transform as RectTransform;
            // A zero sizeDelta makes the view match its anchor rectangle, and a zero
            // anchoredPosition centres it there.
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.anchoredPosition = Vector2.zero;
        }

        public void OnDestructed()
        {
        }

        public void OnReset()
        {
            this.RefreshHp();
        }

        public void RefreshHp()
        {
            // Reads hp from the current info on each call, so the view shows the latest value.
            this.currentView.RefreshHp(this.currentObject.hp);
        }

        public void OnHpChanged(float prevHp, float currentHp)
        {
            this.currentView.OnHpChanged(prevHp, currentHp);
        }

        public void ShowBulletEffect(Vector2 position)
        {
            this.currentView.ShowBulletEffect(position);
        }
    }
}
