/*
 * Groups the winner, defender and attacker slots behind one SetInfo call. That call picks a slot
 * by Type, gives it the matching caption key and shows it. Each slot is a TopPlayerComponent
 * reached through its own linker. LeaguesContentComponent.Refresh calls SetInfo once per type, so
 * a full refresh touches all three slots.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.Singleton;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.MultiplayerLeaguesPopup.Components {
    using BRINOLIO.Menu.MultiplayerLeaguesPopup;

    public class TopPlayersComponent : WindowComponent {

        /// <summary>
        /// Selects which slot SetInfo updates. It is stored as a byte.
        /// </summary>
        public enum Type : byte {

            Winner,
            Defender,
            Attacker

        }

        public LocalizationKey keyCaptionBestWinner;
        public LocalizationKey keyCaptionBestDefender;
        public LocalizationKey keyCaptionBestAttacker;

        public LinkerComponent bestWinnerLinker;
        public LinkerComponent bestDefenderLinker;
        public LinkerComponent bestAttackerLinker;

        private TopPlayerComponent bestWinner;
        private TopPlayerComponent bestDefender;
        private TopPlayerComponent bestAttacker;

        public void SetInfo(UserInfoBaseTO info, Type type) {

            // All three linkers are resolved on every call, whichever slot is updated. This means
            // the first call works without any earlier setup.
            this.bestWinnerLinker.Get(ref this.bestWinner);
            this.bestDefenderLinker.Get(ref this.bestDefender);
            this.bestAttackerLinker.Get(ref this.bestAttacker);

            // A value outside the three cases updates nothing.
            switch (type) {
                
                case Type.Winner:
                    this.bestWinner.SetInfo(this.keyCaptionBestWinner, info);
                    this.bestWinner.Show();
                    break;
                
                case Type.Defender:
                    this.bestDefender.SetInfo(this.keyCaptionBestDefender, info);
                    this.bestDefender.Show();
                    break;
                
                case Type.Attacker:
                    this.bestAttacker.SetInfo(this.keyCaptionBestAttacker, info);
                    this.bestAttacker.Show();
                    break;

            }

        }
        
    }
}
