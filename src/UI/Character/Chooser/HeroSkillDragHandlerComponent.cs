/*
 * Forwards begin-drag, drag and end-drag events that reach this object to the assigned
 * HeroSkillComponent, so a separate hit area can drive that skill's drag; while the field is
 * empty, each event is dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BRINOLIO.UI.Character.Chooser {
    public class HeroSkillDragHandlerComponent : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {
        public HeroSkillComponent heroSkillComponent;

        public void OnBeginDrag(PointerEventData eventData) {
            var inner = this.heroSkillComponent as IBeginDragHandler;
            if (inner == null) return;

            inner.OnBeginDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData) {
            var inner = this.heroSkillComponent as IEndDragHandler;
            if (inner == null) return;

            inner.OnEndDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData) {
            var inner = this.heroSkillComponent as IDragHandler;
            if (inner == null) return;

            inner.OnDrag(eventData);
        }
    }
}
