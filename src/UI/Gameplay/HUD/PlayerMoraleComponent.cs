using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;

namespace BRINOLIO.UI.Gameplay.HUD
{
    /// <summary>
    /// Shows morale as a row of stars. SetMorale only stores the values; the Animator is updated
    /// once in the next LateUpdate, so several calls in one frame cost a single pass.
    /// </summary>
    public class PlayerMoraleComponent : WindowComponent, IPlayerMorale
    {
        public PlayerMoraleItemComponent[] items;
        public string triggerName = "Fire";
        /// <summary>
        /// Parallel to items: index i drives star i's bool, so both name arrays need at least
        /// items.Length entries.
        /// </summary>
        public string[] starNames = new string[] { "Star1", "Star2", "Star3", "Star4", "Star5" };
        public string[] starHideNames = new string[] { "Star1Hide", "Star2Hide", "Star3Hide", "Star4Hide", "Star5Hide" };
        public Animator animator;

        private int level;
        private float progress;
        private bool isDirty;
        private Player player;
        private bool isMoraleFrozen;

        public PlayerMoraleComponent() : base()
        {
        }

        public void SetMorale(Player player)
        {
            this.player = player;
            // level counts full stars; progress is the fill fraction of the next star.
            player.GetMoraleProgress(out this.level, out this.progress);
            this.isMoraleFrozen = player.isMoraleFrozen;
            this.isDirty = true;
        }

        public void LateUpdate()
        {
            if (Battle.current == null) return;
            if (this.isDirty == false) return;
            this.isDirty = false;

            var isPlay = false;
            for (int i = 0; i < this.items.Length; ++i)
            {
                var it = this.items[i];
                // Freeze mode is set on every item on every pass, even for stars whose value does
                // not change.
                it.mode = (this.isMoraleFrozen == true ? PlayerMoraleItemComponent.Mode.Ice : PlayerMoraleItemComponent.Mode.Normal);
                var value = 0f;
                // With level 2 and progress 0.5, items 0 and 1 are full, item 2 is half full and
                // the rest are empty.
                if (i < this.level)
                {
                    value = 1f;
                }
                else if (i == this.level)
                {
                    value = this.progress;
                }
                else
                {
                    value = 0f;
                }

                bool starOffChanged = false;
                // True only when a star has just filled; starOffChanged is true only when a full
                // star has just dropped.
                var toggleDetected = this.items[i].SetValue(value, out starOffChanged);
                if (toggleDetected == true)
                {
                    this.animator.SetBool(this.starHideNames[i], false);
                    this.animator.SetBool(this.starNames[i], true);

                    isPlay = true;

                    // Gain and loss sounds play only for the local player's own bar.
                    if (this.player == Battle.current.players.me)
                    {
                        AudioManager.Play(Battle.current.players.me.race.audioAddMoraleStar);
                    }

                    // The last-star sound has no local-player check, so it also plays when another
                    // player's bar fills its last star.
                    if (i == this.items.Length - 1)
                    {
                        AudioManager.Play(Battle.current.players.me.race.audioAddMoraleStarLast);
                    }
                }
                else
                {
                    if (starOffChanged == true)
                    {
                        this.animator.SetBool(this.starHideNames[i], true);
                        isPlay = true;

                        if (this.player == Battle.current.players.me)
                        {
                            AudioManager.Play(Battle.current.players.me.race.audioLostMoraleStar);
                        }
                    }
                    else
                    {
                        this.animator.SetBool(this.starHideNames[i], false);
                    }

                    this.animator.SetBool(this.starNames[i], false);
                }
            }

            // One shared trigger starts the animation after all the per-star bools are set.
            if (isPlay == true)
            {
                this.animator.SetTrigger(this.triggerName);
            }
        }
    }
}
