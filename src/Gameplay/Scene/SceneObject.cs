/*
 * Base scene view for battle objects: a window component that holds its SceneObjectInfo and
 * answers pointer input. Init stores the info and marks the object inited; Unload clears the info.
 * Positions are anchored UI coordinates with z copied from y, and each position change is reported
 * to the info. The Do methods for click, double-click, down and up pass through to the overridable
 * On hooks only when the current battle's players report the info as the local player's; reset
 * always passes. InitShadow spawns a shadow from the database and registers it with the shadows
 * module.
 */
using ME;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay.HUD;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Scene.Shadows;
using BRINOLIO.Managers.Multiplayer;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using Scene = BRINOLIO.Gameplay.Scene;

namespace BRINOLIO.Gameplay.Scene
{
    using Modules.Input;

    [System.Serializable]
    public class SceneObject : WindowComponent, IPointerClick, IPointerDown, IPointerUp, IPointerDoubleClick, IPointerReset, ISceneObject
    {
        [NonSerialized]
        public SceneObjectInfo info;
        /// <summary>
        /// Set by Init and not cleared by Unload, so IsInited stays true after unloading.
        /// </summary>
        bool inited;
        UIShadow shadow;

        public float selectorRotation;
        public RectTransform rectTransform
        {
            get { return this.GetRectTransform(); }
        }

        public virtual void Init(SceneObjectInfo info)
        {
            this.info = info;
            this.inited = true;
        }

        protected void InitShadow<T>(ShadowsModule shadowsModule, Func<BRINOLIO.Database.DatabaseMap, T> getSource) where T : UIShadow
        {
            // getSource picks the prefab from the database map; the spawned copy becomes a child
            // of this object and is added to the module.
            shadow = DatabaseManager.GetSource(getSource).Spawn() as UIShadow;
            shadow.SetParent(this.transform);
            shadow.SetTransformAs();
            shadowsModule.Add(shadow);
        }

        public bool IsInited()
        {
            return this.inited;
        }

        public void SetSize(Vector2 size)
        {
            this.rectTransform.sizeDelta = size;
        }

        public Vector2 GetPosition()
        {
            return this.rectTransform.anchoredPosition;
        }

        public virtual void SetPosition(Vector2 position)
        {
            // Example: position (10, 250) becomes (10, 250, 250). Requires info to be set, because
            // OnPositionChanged is called on it.
            this.rectTransform.anchoredPosition3D = new Vector3(position.x, position.y, position.y);
            info.OnPositionChanged();
        }

        #region Internal Handle
        internal bool DoPointerClick()
        {
            // Returns true when the hook ran; false means the object is not the local player's and
            // the hook was skipped.
            if (info.GetBattle().players.IsMy(info))
            {
                this.OnPointerClick();
                return true;
            }
            return false;
        }

        internal bool DoPointerDoubleClick()
        {
            if (info.GetBattle().players.IsMy(info))
            {
                this.OnPointerDoubleClick();
                return true;
            }
            return false;
        }

        public virtual bool DoPointerDown(PointerEventData.InputButton button)
        {
            if (info.GetBattle().players.IsMy(info))
            {
                this.OnPointerDown(button);
                return true;
            }
            return false;
        }

        public virtual bool DoPointerUp(PointerEventData.InputButton button)
        {
            if (info.GetBattle().players.IsMy(info))
            {
                this.OnPointerUp(button);
                return true;
            }
            return false;
        }

        internal bool DoPointerReset()
        {
            this.OnPointerReset();
            return true;
        }
        #endregion

        public virtual void Unload()
        {
            this.info = null;
        }

        #region Public Handle
        public virtual void OnPointerDown(PointerEventData.InputButton button) { }
        public virtual void OnPointerUp(PointerEventData.InputButton button) { }

        public virtual void OnPointerClick() { }
        public virtual void OnPointerDoubleClick() { }
        public virtual void OnPointerReset() { }
        #endregion
    }
}
