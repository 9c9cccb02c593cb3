using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Gameplay.HUD
{
    /// <summary>
    /// One morale star: a fill bar while partly filled, swapped for a star image once full, with
    /// ice sprites while morale is frozen.
    /// </summary>
    public class PlayerMoraleItemComponent : WindowComponent
    {
        [Header("Player Morale Item Component")]
        public Image fill;
        public WindowComponent fillContainer;
        public WindowComponent starContainer;

        public enum Mode
        {
            Normal,
            Ice,
        }

        public Sprite iceFill;
        public Sprite iceStar;

        private Sprite fillSource;
        private Sprite starSource;
        /// <summary>
        /// prevMode starts as Normal, so a first mode of Normal causes no sprite swap. Only a
        /// change of mode does.
        /// </summary>
        public Mode mode = Mode.Normal;
        private Mode prevMode;

        private Sprite GetFillSprite()
        {
            switch (this.mode)
            {
                case Mode.Normal: return this.fillSource;
                case Mode.Ice: return this.iceFill;
            }

            return null;
        }

        private Sprite GetStarSprite()
        {
            switch (this.mode)
            {
                case Mode.Normal: return this.starSource;
                case Mode.Ice: return this.iceStar;
            }

            return null;
        }

        /// <summary>
        /// Keeps the sprites set in the editor so Normal mode can restore them after Ice.
        /// </summary>
        private void Awake()
        {
            this.fillSource = this.fill.sprite;
            this.starSource = this.starContainer.GetComponent<Image>().sprite;
        }

        private void LateUpdate()
        {
            this.CheckMode();
        }

        private void CheckMode()
        {
            if (this.mode == this.prevMode) return;
            this.prevMode = this.mode;

            {
            // Fill sprites go to the children of fillContainer; star sprites go to this object's
            // own direct children.
            var count = this.fillContainer.transform.childCount;
            var fillSprite = this.GetFillSprite();
            for (int i = 0; i < count; ++i)
            {
                var child = this.fillContainer.transform.GetChild(i);
                var img = child.GetComponent<Image>();
                if (img == null) continue;
                img.sprite = fillSprite;
            }
            }

            {
            var starSprite = this.GetStarSprite();
            var count = this.transform.childCount;
            for (int i = 0; i < count; ++i)
            {
                var child = this.transform.GetChild(i);
                var img = child.GetComponent<Image>();
                if (img == null) continue;
                img.sprite = starSprite;
            }
            }
        }

        /// <summary>
        /// Returns true only when the fill goes from below 1 to full. starOff is set when a full
        /// star drops below 1. Values of 1 or more clamp to a full star.
        /// </summary>
        public bool SetValue(float value, out bool starOff, bool immediately = false)
        {
            starOff = false;

            if (value >= 1f)
            {
                // full
                var changed = this.fill.fillAmount < 1f;
                
                this.fill.fillAmount = 1f;
                this.ShowStar(immediately);

                if (changed == true)
                {
                    return true;
                }
            }
            else
            {
                // or not full
                if (this.fill.fillAmount >= 1f)
                {
                    starOff = true;
                }
                
                this.fill.fillAmount = value;
                this.ShowFill(immediately);
            }

            return false;
        }

        /// <summary>
        /// immediately = true snaps the container to its shown state with no transition.
        /// </summary>
        public void ShowFill(bool immediately = false)
        { 
            if (immediately == true)
            {
                this.fillContainer.Show();
                this.fillContainer.SetOutState();

                this.starContainer.Hide(immediately);
            }
            else
            {
                this.fillContainer.Show(false);
                this.starContainer.Hide(immediately);
            }
        }

        public void ShowStar(bool immediately = false)
        {
            if (immediately == true)
            {
                this.fillContainer.Hide(immediately);

                this.starContainer.Show();
                this.starContainer.SetOutState();
            }
            else
            {
                this.fillContainer.Hide(immediately);
                this.starContainer.Show(false);
            }
        }
    }
}
