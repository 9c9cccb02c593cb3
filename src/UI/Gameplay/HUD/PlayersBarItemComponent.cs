using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Gameplay;
using BRINOLIO.UI.Components;

namespace BRINOLIO.UI.Gameplay.HUD
{
    /// <summary>
    /// Runs in edit mode too, so LateUpdate keeps the bar overlay matched to the back rect in the
    /// editor.
    /// </summary>
    [ExecuteInEditMode]
    public class PlayersBarItemComponent : WindowComponent, IPlayerMorale
    {
        [Header("Players Bar Item")]
        public RectTransform backRect;
        public RectTransform barRect;
        public TextComponent label;
        public ImageComponent dead;
        public ImageComponent allyWithPrevious;
        public LinkerComponent moraleLinker;
        public float animationDuration = 1f;

        private PlayerMoraleComponent morale;

        public LayoutElement layout;

        private Player player;
        private bool allyWithPreviousFlag;
        private bool lastDeadState;

        public override void OnInit()
        {
            base.OnInit();

            this.moraleLinker.Get(ref this.morale);
        }

        /// <summary>
        /// Removes both player listeners that SetPlayer added.
        /// </summary>
        public override void OnDeinit(System.Action callback)
        {
            if (this.player != null)
            {
                this.player.onMoraleChanged.RemoveListener(this.OnMoraleChanged);
            }

            if (this.player != null)
            {
                this.player.onDeadChanged.RemoveListener(this.UpdateDeath);
            }

            base.OnDeinit(callback);
        }

        public void ApplyBattleFlags(BRINOLIO.Gameplay.BattleFlags prefs)
        {
            this.morale.ShowHide(!prefs.ContainsMask(BRINOLIO.Gameplay.BattleFlags.NoMorale));
        }

        public void SetPlayer(Player player, bool allyWithPrevious)
        {
            if (this.player != null)
            {
                this.player.onMoraleChanged.RemoveListener(this.OnMoraleChanged);
                this.player.onDeadChanged.RemoveListener(this.UpdateDeath);
            }

            this.player = player;
            this.allyWithPreviousFlag = allyWithPrevious;
            this.label.SetColor(this.player.GetBackgroundColor());
            this.label.SetTextColor(this.player.GetTextColor());
            this.dead.SetColor(this.player.GetTextColor());

            // Removing before adding keeps morale from being added twice when the same player is
            // set again. The previous player's listeners are removed above.
            this.player.onMoraleChanged.RemoveListener(this.OnMoraleChanged);
            this.player.onMoraleChanged.AddListener(this.OnMoraleChanged);
            this.player.onDeadChanged.AddListener(this.UpdateDeath);

            this.OnMoraleChanged(player);
            this.SetMorale(this.player);
            
            if (this.allyWithPreviousFlag == true) this.allyWithPrevious.Show();
            else this.allyWithPrevious.Hide();

            this.UpdateRect();
            // Forced, because lastDeadState starts false and would skip the refresh for a player
            // who is already alive.
            this.UpdateDeath(true);
        }

        private void OnMoraleChanged(Player player)
        {
            this.SetMorale(player);
            this.UpdateDeath();
        }

        public void UpdateMorale()
        {
            this.SetMorale(this.player);
        }

        public void SetMorale(Player player)
        {
            this.morale.SetMorale(player);
        }

        public Player GetPlayer()
        {
            return this.player;
        }

        public void SetValue(int value)
        {
            this.label.SetValue(value, TextValueFormat.None);
            this.UpdateDeath();
        }

        /// <summary>
        /// Tweens flexibleWidth from its current value to value over animationDuration. Removing
        /// the earlier tweens first keeps two tweens from fighting over the width.
        /// </summary>
        public void SetValue(float value)
        {
            global::TweenerGlobal.instance.removeTweens(this);
            global::TweenerGlobal.instance
                    .addTween(this.layout, this.animationDuration, this.layout.flexibleWidth, value)
                    .tag(this)
                    .onUpdate((obj, val) =>
                    {
                        // Checks that the object still exists, because the tween can still update
                        // after this object is destroyed.
                        if (this != null && this.layout != null)
                        {
                            this.layout.flexibleWidth = val;
                            this.UpdateRect();
                        }
                    });
        }

        public void UpdateDeath()
        {
            this.UpdateDeath(false);
        }

        public void UpdateDeath(bool forced)
        {
            // Only reacts when the dead state has changed, so calling this often costs nothing.
            if (forced == false && this.lastDeadState == this.player.dead) return;

            this.lastDeadState = this.player.dead;
            
            if (this.player.dead == true)
            {
                this.dead.Show();
                this.label.Hide();
                this.morale.Hide();
            }
            else
            {
                this.label.Show();
                this.dead.Hide();
                this.morale.Show();
            }
        }

        public void LateUpdate()
        {
            if (this.backRect.hasChanged == true)
            {
                this.UpdateRect();
            }
        }
        
        /// <summary>
        /// Copies the back rect's size and position onto the bar overlay. It does nothing if either
        /// rect is missing.
        /// </summary>
        public void UpdateRect()
        {
            if (this.barRect == null || this.backRect == null) return;
            this.barRect.sizeDelta = this.backRect.rect.size;
            this.barRect.position = this.backRect.position;
        }
        
    }
}
