/*
 * Drives a per-object battle HUD: a progress fill with a numeric label, an optional upgrade
 * marker, an SOS image, debug text, and an animator fed cloud parameters. SetRoot reparents it
 * under a root. When the window and battle cameras are available, SetRoot also hands the view
 * point and both cameras to the HUDItem and shows it. RecyclePrepare moves it back under the view
 * point. SetValue either applies a value at once or stores it for the next LateUpdate, so several
 * calls in one frame lead to one redraw with the latest value. The battle is read from
 * Battle.current.
 */
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Gameplay.HUD
{
    using UnityEngine.UI;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Flow;
    using UnityEngine.UI.Windows.Utilities;
    using UnityEngine.UI.Windows;

    public class GameplayHUDComponent : ProgressComponent
    {
        [Header("Gameplay HUD Component")]
        public Vector2 deltaSize = new Vector2(85, 82);
        public RectTransform content;
        public TextComponent text;
        public Animator animator;
        public HUDItem hudItem;

        public GameObject upgradeContainer;
        public ImageComponent sosImage;

        /// <summary>
        /// root is the parent while shown; viewPoint is passed to the HUDItem and becomes the
        /// parent again in RecyclePrepare.
        /// </summary>
        private Transform root, viewPoint;
        private Battle battle
        {
            get { return Battle.current; }
        }

        public void RecyclePrepare()
        {
            this.transform.SetParent(this.viewPoint);
        }

        public void SetRoot(Transform viewPoint, Transform root, Battle battle, Vector3 offset)
        {
            this.root = root;
            this.viewPoint = viewPoint;

            this.transform.SetParent(this.root);
            this.transform.localScale = Vector3.one;

            // Each guard returns after reparenting, so without a HUDItem, window, current battle
            // or battle window the HUD is parented but neither initialised nor shown.
            if (this.hudItem == null) return;
            if (this.GetWindow() == null) return;
            if (this.battle == null) return;
            if (this.battle.GetRoot() == null) return;
            if (this.battle.GetRoot().GetWindow() == null) return;

            // The first camera is this component's window camera and the second is the battle root
            // window's camera; the offset passes through unchanged.
            this.hudItem.InitHUD(this.viewPoint, this.GetWindow().workCamera, this.battle.GetRoot().GetWindow().workCamera, offset);
            this.Show(true);
        }

        public override void OnDeinit(System.Action callback)
        {
            this.hudItem.Reset();
            base.OnDeinit(callback);
        }

        public void SetScale(float scaleFactor)
        {
            // Example: scaleFactor 2 with the default deltaSize gives a content size of 170 x 164.
            this.content.sizeDelta = deltaSize * scaleFactor;
        }

        public void SetUpgradeState(bool state)
        {
            if (this.upgradeContainer != null)
            {
                // Hiding always goes through; showing only happens when the current battle has the
                // ShowUpgradeArrows flag, otherwise the container keeps its current state.
                if (state == false || (this.battle != null && this.battle.ContainsFlag(BattleFlags.ShowUpgradeArrows) == true))
                {
                    this.upgradeContainer.SetActive(state);
                }
            }
        }

        public void SetSosState(bool showSos)
        {
            this.sosImage.ShowHide(showSos, AppearanceParameters.Default());
        }

        public void SetOwner(Player player)
        {
        }
        private int hudCurrentValue;
        private float maxValue;
        private bool updateValueAtLateUpdate;

        public void SetValue(int value, float maxValue, bool immediatly = false)
        {
            // Deferred path: only the latest value and max are kept until LateUpdate applies them.
            if (immediatly == false)
            {
                this.hudCurrentValue = value;
                this.maxValue = maxValue;
                this.updateValueAtLateUpdate = true;
            }
            else
            {
                // Example: value 30 with maxValue 120 gives a fill of 0.25. A maxValue of 0 makes
                // this a float division yielding infinity or NaN, not an exception.
                float fillAmount = (float)value / maxValue;
                this.text.SetValue(value);
                // The float fill cannot convert to int, so this resolves to the inherited
                // ProgressComponent overload; the label gets the raw integer.
                this.SetValue(fillAmount, false, null);
                // Clearing the flag stops LateUpdate from re-applying the value on later frames.
                updateValueAtLateUpdate = false;
            }
        }

        private float animatorTimer = 0f;
        private const string CLOUD_RANDOM = "Random";
        private const string CLOUD_TIMER = "Timer";

        public override void LateUpdate()
        {
            base.LateUpdate();
            if (this.updateValueAtLateUpdate == true)
            {
                this.SetValue(this.hudCurrentValue, this.maxValue, true);
            }
            if (animator != null)
            {
                // The timer wraps to 0 once it reaches 1 second, so Timer runs as a sawtooth from
                // 0 to just under 1.
                animatorTimer += Time.deltaTime;
                if (animatorTimer >= 1)
                {
                    animatorTimer = 0;
                }
                // Random gets a fresh integer from 0 to 4 every frame, because the int overload of
                // Range excludes its upper bound.
                animator.SetInteger(CLOUD_RANDOM, UnityEngine.Random.Range(0, 5));
                animator.SetFloat(CLOUD_TIMER, animatorTimer);
            }
        }

        public bool logVisible, aiLogVisible;
        public UnityEngine.UI.Text log;
        public UnityEngine.UI.Text debugIndex;

        public void SetLog(string value, string aiValue)
        {
            if (this.log != null)
            {
                // AI text takes precedence when both flags are set; with neither flag set, the
                // text is hidden but keeps its last content.
                if (this.aiLogVisible == true)
                {
                    this.log.enabled = true;
                    this.log.text = aiValue;
                }
                else if (this.logVisible == true)
                {
                    this.log.enabled = true;
                    this.log.text = value;
                }
                else
                {
                    this.log.enabled = false;
                }
            }
        }

        public void SetEditorLog(string value)
        {
            if (this.log == null) return;
            // Null or empty hides the log text instead of showing a blank one.
            if (string.IsNullOrEmpty(value) == false)
            {
                this.log.enabled = true;
                this.log.text = value;
            }
            else
            {
                this.log.enabled = false;
            }
        }

        public void SetDebugIndex(int index)
        {
            if (this.debugIndex == null) return;
            this.debugIndex.text = index.ToString();
        }

        public void SetDebugIndexEnabled(bool debugIndexEnabled)
        {
            this.debugIndex.enabled = debugIndexEnabled;
        }
    }
}
