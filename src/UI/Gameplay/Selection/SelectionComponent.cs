using BRINOLIO.UI.Character.Chooser;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Gameplay.Selection
{
    /// <summary>
    /// Selection marker: a circle sprite that blinks and turns, or a rectangle when isRect is set.
    /// </summary>
    public class SelectionComponent : WindowComponent
    {
        public CanvasGroup canvasGroup;
        public RectTransform rectTransform;
        public SpriteRenderer innerBlink;
        public SpriteRenderer main;
        public Image rectMain;
        public Image rectBlink;
        public CanvasGroup rectGroup;
        public bool isRect = false;

        private SceneObject obj;

        public float scale = 130f;

        public void SetColor(Color color)
        {
            if (this.main != null && this.innerBlink != null)
            {
                this.main.color = color;
                this.innerBlink.color = color;
            }

            if (this.rectMain != null && this.rectBlink != null)
            {
                this.rectMain.color = color;
                this.rectBlink.color = color;
            }
            if (!this.isRect)
            {
                // Every entry point sets the scale again for the circle form, so a reused marker
                // always ends up at the set scale.
                this.rectTransform.localScale = Vector3.one * this.scale;
            }
        }

        public void SetRect(Rect rect)
        {
            this.rectTransform.anchoredPosition = rect.center;
            this.rectTransform.sizeDelta = rect.size;
            if (!this.isRect)
            {
                this.rectTransform.localScale = Vector3.one * this.scale;
            }
        }

        public void StartBlink()
        {
            if (!this.isRect)
            {
                this.rectTransform.localScale = Vector3.one * this.scale;
            }

            var dur = BRINOLIO.Gameplay.Battle.current.parameters.visual.blinkDuration;

            if (this.isRect == true)
            {
                TweenerGlobal.gameTimeInstance.removeTweens(this.rectGroup);
                // The alpha tween runs on game time and goes 0 to 1 and back, repeating until
                // Unload removes it.
                TweenerGlobal.gameTimeInstance.addTweenAlpha(this.rectGroup, dur, 0f, 1f).tag(this.rectGroup).reflect().repeat();
            }
            else
            {
                TweenerGlobal.gameTimeInstance.removeTweens(this.innerBlink);
                TweenerGlobal.gameTimeInstance.addTweenAlpha(this.innerBlink, dur, 0f, 1f).tag(this.innerBlink).reflect().repeat();
            }
        }

        /// <summary>
        /// Stops the tweens before hiding, so repeating tweens don't keep running on a hidden
        /// marker.
        /// </summary>
        public override void OnHideBegin()
        {
            this.Unload();
            base.OnHideBegin();
        }

        public void StartRotation(SceneObject obj)
        {
            if (!this.isRect)
            {
                this.rectTransform.localScale = Vector3.one * this.scale;
            }

            this.obj = obj;
            if (this.rectTransform != null && this.obj != null)
            {
                // Rotation is stored on the object as a 0–1 fraction of a full turn about Z,
                // tilted 60° on X. A value of 0.25 gives -90°, so the spin continues where it
                // stopped after the marker is rebuilt.
                this.rectTransform.localEulerAngles = Vector3.Lerp(new Vector3(60f, 0f, 0f), new Vector3(60f, 0f, -360f), this.obj.selectorRotation);
            }

            var dur = BRINOLIO.Gameplay.Battle.current.parameters.visual.rotatorDuration;
            // With no object the spin starts from 0.
            var initValue = (this.obj != null ? this.obj.selectorRotation : 0f);

            TweenerGlobal.gameTimeInstance.removeTweens(this.rectTransform);
            TweenerGlobal.gameTimeInstance.addTween(this.rectTransform, dur, 0f, 1f)
                .tag(this.rectTransform)
                .repeat()
                .setValue(initValue)
                .onUpdate((selector, value) =>
                {
                    if (this.obj != null)
                    {
                        this.obj.selectorRotation = value;
                    }
                    if (selector != null)
                    {
                        selector.localEulerAngles = Vector3.Lerp(new Vector3(60f, 0f, 0f), new Vector3(60f, 0f, -360f), value);
                    }
                });
        }

        public void StartRotation()
        {
            this.StartRotation(null);
        }

        /// <summary>
        /// Clears all three tween tags and drops the object, so the rotation tween no longer writes
        /// to it.
        /// </summary>
        public void Unload()
        {
            TweenerGlobal.gameTimeInstance.removeTweens(this.innerBlink);
            TweenerGlobal.gameTimeInstance.removeTweens(this.rectGroup);
            TweenerGlobal.gameTimeInstance.removeTweens(this.rectTransform);
            this.obj = null;
        }
    }
}
