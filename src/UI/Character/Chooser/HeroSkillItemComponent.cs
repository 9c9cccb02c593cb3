/*
 * Shows one selectable entry in a skill choice grid. SetInfo fills the description, icon, a
 * randomly chosen matching back and border pair and, for slots 0 to 2, a SetSkill hot key, and
 * stores a move callback. The directional OnMove methods pass the direction and this item to that
 * callback, which a handler such as HeroSkillComponent.Move uses. Move then calls GetNavigation to
 * follow the button's navigation targets to neighbouring items. OnPointerEnter and OnPointerExit
 * send made-up pointer events to the button so controller selection looks like hover, and they
 * toggle the hot-key hint.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.UI.Input;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Character.Chooser {
    public class HeroSkillItemComponent : ButtonComponent {
        [Header("Component")]
        public EventTrigger eventTrigger;
        public IconSize iconSize;
        public InputHotKeyComponent hotKey;
        public TextComponent description;
        public Sprite[] backs;
        public Sprite[] borders;
        public Image[] backImages;
        public Image[] borderImages;

        /// <summary>
        /// Can be null; SetInfo then stores only the move callback and changes no visuals.
        /// </summary>
        private SkillInfo skillInfo;

        private Action<MoveDirection, HeroSkillItemComponent> onMove;

        public void SetInfo(int slotIndex, SkillInfo skillInfo, Action<MoveDirection, HeroSkillItemComponent> onMove) {
            ME.WeakReferenceInfo.Register(this);
            this.skillInfo = skillInfo;
            this.onMove = onMove;

            if (skillInfo == null) {
                return;
            }
            
            // The same full text is used, with 65 passed as the argument.
            this.description.SetText(this.skillInfo.GetFullText(65));
            this.SetImage(this.skillInfo.GetIcon(this.iconSize));
            if (this.backs.Length > 0) {
                // One index serves both arrays, so back and border stay paired; borders needs at
                // least as many entries as backs. With 3 backs the index is 0, 1 or 2.
                int index = UnityEngine.Random.Range(0, this.backs.Length);
                var border = this.borders[index];
                var back = this.backs[index];

                foreach (var img in this.backImages) {
                    img.sprite = back;
                }

                foreach (var img in this.borderImages) {
                    img.sprite = border;
                }
            }

            // Slots above 2 keep whatever hot-key action was already set.
            if (slotIndex == 0) {
                this.hotKey.action = Database.Input.Action.SetSkill1;
            }

            if (slotIndex == 1) {
                this.hotKey.action = Database.Input.Action.SetSkill2;
            }

            if (slotIndex == 2) {
                this.hotKey.action = Database.Input.Action.SetSkill3;
            }
        }

        public override void OnShowBegin() {
            base.OnShowBegin();

            // The hint starts hidden; OnPointerEnter shows it.
            this.hotKey.Hide(true);
        }

        public SkillInfo GetInfo() {
            return this.skillInfo;
        }

        public void OnMove(MoveDirection direction) {
            // Moves are ignored until SetInfo has supplied a callback.
            if (this.onMove != null) {
                this.onMove.Invoke(direction, this);
            }
        }

        public void OnMoveUp() {
            this.OnMove(MoveDirection.Up);
        }

        public void OnMoveDown() {
            this.OnMove(MoveDirection.Down);
        }

        public void OnMoveLeft() {
            this.OnMove(MoveDirection.Left);
        }

        public void OnMoveRight() {
            this.OnMove(MoveDirection.Right);
        }

        public HeroSkillItemComponent GetNavigation(MoveDirection direction) {
            HeroSkillItemComponent c = null;
            switch (direction) {
                case MoveDirection.Left: c = this.GetNavigationLeft(); break;
                case MoveDirection.Right: c = this.GetNavigationRight(); break;
                case MoveDirection.Up: c = this.GetNavigationUp(); break;
                case MoveDirection.Down: c = this.GetNavigationDown(); break;
            }

            return c;
        }

        public HeroSkillItemComponent GetNavigationUp() {
            return this.GetNavigation(this.button.navigation.selectOnUp);
        }

        public HeroSkillItemComponent GetNavigationDown() {
            return this.GetNavigation(this.button.navigation.selectOnDown);
        }

        public HeroSkillItemComponent GetNavigationLeft() {
            return this.GetNavigation(this.button.navigation.selectOnLeft);
        }

        public HeroSkillItemComponent GetNavigationRight() {
            return this.GetNavigation(this.button.navigation.selectOnRight);
        }

        /// <summary>
        /// Returns null when the target is unset or is not a skill item.
        /// </summary>
        private HeroSkillItemComponent GetNavigation(Selectable selectable) {
            if (selectable != null) {
                return selectable.GetComponent<HeroSkillItemComponent>();
            }
            return null;
        }

        public void OnPointerEnter() {
            // A fresh event on the current EventSystem lets the button run its hover transition
            // without a real pointer.
            UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            this.button.OnPointerEnter(data);
            this.hotKey.Show();
        }

        public void OnPointerExit() {
            UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            this.button.OnPointerExit(data);
            // The hint is hidden on exit only after joystick input; otherwise it stays visible.
            if (JoystickInputModule.lastInputSource == Database.Input.InputSource.Joystick) {
                this.hotKey.Hide();
            }
        }
    }
}
