/*
 * Shows the current tournament's countdown, member count and condition list, and tells its owner
 * when the shown values change. Init stores the tournament and the change callback, wires the grid
 * button, and runs a forced refresh. After that, LateUpdate refreshes every frame but rewrites the
 * countdown or member count only when it differs from the cached value. The condition list is
 * rebuilt only on forced refreshes, from Init or a localization change. Any rewrite of the
 * countdown or members invokes onChanged once for that refresh.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers.Tournaments;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Managers;

namespace BRINOLIO.Menu.MultiplayerTournaments.Components {
    public class TournamentComponent : WindowComponent {

        public GameObject block1;
        public ListComponent conditions;
        public TextComponent gameStart;
        public TextComponent membersCount;
        public TextComponent cupValue;

        public LocalizationKey keyGameStart;
        public LocalizationKey keyMembers;

        public ButtonComponent openGridButton;
        private Tournament tournament;
        private System.Action onChanged;
        /// <summary>
        /// -1 means nothing has been drawn yet; Init's forced refresh overwrites both caches
        /// straight away.
        /// </summary>
        private long lastCountdown = -1L;
        private int lastMembers = -1;

        public void Init(Tournament tournament, System.Action onChanged, System.Action onOpenGrid) {

            this.tournament = tournament;
            this.onChanged = onChanged;

            this.openGridButton.SetCallback(() => {

                onOpenGrid.Invoke();

            });
            
            this.UpdateData(true);

        }

        public void LateUpdate() {
            
            this.UpdateData(false);

        }

        public override void OnLocalizationChanged() {
            
            base.OnLocalizationChanged();

            this.UpdateData(true);

        }

		/// <summary>
		/// Only block1's visibility changes, so LateUpdate keeps refreshing the data while it is
		/// hidden.
		/// </summary>
		public void SetState(bool state) {
			
            this.block1.SetActive(state);

        }

        private void UpdateData(bool forced = false) {

            // With a null tournament nothing is drawn and onChanged is never invoked.
            if (this.tournament != null) {

                var hasChanged = false;

                #region Countdown

                // The cast to long is used only for the change check, so a fractional countdown
                // such as 12.7 or 12.2 gives 12 either way and causes no redraw; the text itself
                // formats the uncast value.
                var countdown = (long)this.tournament.GetCountdown();
                if (forced == true || countdown != this.lastCountdown) {

                    this.gameStart.SetText(this.keyGameStart, TextComponent.FormatValue(this.tournament.GetCountdown(), TextValueFormat.Time));

                    this.lastCountdown = countdown;
                    hasChanged = true;

                }

                #endregion

                #region Members

                var members = this.tournament.members;
                if (forced == true || members != this.lastMembers) {

                    this.membersCount.SetText(this.keyMembers, this.tournament.members);
                    this.cupValue.SetValue(this.tournament.members);

                    this.lastMembers = members;
                    hasChanged = true;

                }

                #endregion

                #region Conditions

                // Changes to tournament.conditions made after Init appear only after a later
                // forced refresh.
                if (forced == true) {

                    this.conditions.SetItems(this.tournament.conditions.Count, (ConditionItemComponent text, int index) => {

                        text.SetText(this.tournament.conditions[index].ToString());

                    });

                }

                #endregion

                // onChanged runs at most once per refresh, even when both countdown and members
                // changed; the screen passes UpdateView here.
                if (hasChanged == true) {
                    
                    this.onChanged.Invoke();

                }
                
            }

        }

    }
}
