/*
 * Draggable button for one editor point. While editable is true, it passes pointer begin, drag and
 * end events to callbacks that an owner assigns, along with itself and the pointer id. A drag also
 * passes the raw screen-space delta for that frame. The owner decides what a drag moves; the
 * component itself only offers AddOffset to shift its local position.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using BRINOLIO.Gameplay.Modules.Routes;
using BRINOLIO.MapEditor;
using Math = BRINOLIO.Math;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.EditorTools.Components {
    using Input = UnityEngine.Input;
    public class ControlPointComponent : ButtonComponent, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler {

        /// <summary>
        /// When false, every drag handler returns before any callback runs, so the point still
        /// works as a button but cannot be dragged.
        /// </summary>
        public bool editable;
        /// <summary>
        /// Position of this point in the owner's list; the owner writes it when it fills the list.
        /// </summary>
        public int index;

        public SplinePointVisualizer point;

        public Action<ControlPointComponent, Vector2, int> onDrag;
        public Action<ControlPointComponent, int> onEndDrag;
        public Action<ControlPointComponent, int> onBeginDrag;

        /// <summary>
        /// Snap step used with Shift; with Control or Command the step is gridMain * grid, e.g.
        /// grid 10 and gridMain 5 give 50.
        /// </summary>
        public float grid;
        public float gridMain;

        public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            
            if (this.editable == false) {
                return;
            }
            
            Vector2 curPosition = eventData.position;
            // Shift snaps the pointer position to multiples of grid; Control or Command, checked
            // only when Shift is up, snaps to the coarser step.
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
                curPosition = Math.ByGrid(curPosition, Vector2.one * this.grid);
            }else if(Input.GetKey(KeyCode.LeftControl) || 
                Input.GetKey(KeyCode.RightControl) || 
                Input.GetKey(KeyCode.LeftCommand) || 
                Input.GetKey(KeyCode.RightCommand)) {
                curPosition = Math.ByGrid(curPosition, Vector2.one * (this.gridMain * this.grid));
            }
            Vector2 delta = eventData.delta;
            if (this.onDrag != null)  {
                this.onDrag(this, delta, eventData.pointerId);
            }
        }

        public void AddOffset(Vector3 offset) {
            this.transform.localPosition += offset;
        }

        public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            
            if (this.editable == false) {
                return;
            }

            if (this.onEndDrag != null)  {
                this.onEndDrag(this, eventData.pointerId);
            }
            
        }

        public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            if (this.editable == false) {
                return;
            }

            if (this.onBeginDrag != null)  {
                this.onBeginDrag(this, eventData.pointerId);
            }
        }

    }
}
