/*
 * Shows the current skill's icon as an image that follows the pointer on the HUD. SetPosition
 * always remembers the last position but moves the image only while it is active, so Enable places
 * it at the latest pointer position. A position is offset, converted to viewport coordinates by
 * the window's camera and then spread across the HUD layout root, whose centre is 0.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.VisualEffects;
using BRINOLIO.Database.EnergySkills;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Audio;
using UnityEngine.UI.Windows.Types;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay.Scene;
using UnityEngine.UI.Windows.MaterialsCollection;
namespace BRINOLIO.UI.Gameplay.Gameplay.Components {
    public class SkillCursorIcon : ImageComponent {

        public RectTransform rectTransform;
        public Vector2 cursorOffset;

        public bool isActive { get; private set; }
        public SkillData skillInfo { get; private set; }

        private Vector2 lastPosition = Vector2.zero;

        public void SetInfo(SkillData skillInfo) {

            // Setting the same skill again returns early and leaves the icon image untouched.
            if (this.skillInfo == skillInfo) return;

            this.skillInfo = skillInfo;
            this.SetImage(skillInfo.GetIcon(IconSize.Normal));

        }

        public void Enable() {

            if (this.isActive == true) return;
            this.isActive = true;
            
            this.gameObject.SetActive(true);

            this.SetPosition(this.lastPosition);

        }

        public void Disable() {

            this.isActive = false;

            this.gameObject.SetActive(false);

        }

        public void SetPosition(Vector2 position) {

            this.lastPosition = position;

            if (this.isActive == false) return;

            position += this.cursorOffset;

            position = this.GetWindow().workCamera.ScreenToViewportPoint(position);

            var rootRT = Battle.current.GetRoot().hudScreen.GetCurrentLayout().GetLayoutInstance().transform as RectTransform;
            var size = rootRT.sizeDelta;
            var halfSize = size * 0.5f;
            // Viewport 0..1 becomes -half..+half of the layout root: with a root of 1920 by 1080,
            // viewport (0.75, 0.5) gives (480, 0).
            var x = Mathf.Lerp(-(halfSize.x), (halfSize.x), position.x);
            var y = Mathf.Lerp(-(halfSize.y), (halfSize.y), position.y);
            position = new Vector2(x, y);
            this.rectTransform.anchoredPosition = position;
            
        }

    }

}
