/*
 * Groups three choosers, for player count, game mode and mod, and passes each chooser its own
 * callback. Init also marks mod buttons whose mod is still locked by the awards system. Buttons 0,
 * 1 and 2 stand for Conquest, Domination and King of the Hill. A locked one gets a tip text,
 * half-transparent white text and a disabled state.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay.Modules.Mods;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    using Database.Map;
    using Managers;
    using Managers.SocialPlatforms;
    using UI.Components.Common;

    public class MapPreferencesComponent : WindowComponent
    {
        public MapPreferencesChooserComponent players;
        public MapPreferencesChooserComponent mode;
        public MapPreferencesChooserComponent mod;

        public LocalizationKey keyConquestLocked;
        public LocalizationKey keyDominationLocked;
        public LocalizationKey keyKingOfTheHillLocked;

        public void Init(Action<int> onPlayersChanged, Action<int> onModeChanged, Action<int> onModChanged)
        {
            this.players.Init(onPlayersChanged);
            this.mode.Init(onModeChanged);
            this.mod.Init(onModChanged);

            var textColor = new Color(1f, 1f, 1f, .5f);
            // The mod chooser's buttons must be ButtonWithTipComponent instances in this order,
            // since GetButton returns null for any other type.
            if (AwardsManager.IsModLocked(ModType.Conquest))
            {
                var button = this.mod.GetButton<ButtonWithTipComponent>(0);
                button.SetTextToTip(this.keyConquestLocked);
                button.SetTextColor(textColor);
                button.SetDisabled();
            }

            if (AwardsManager.IsModLocked(ModType.Domination))
            {
                var button = this.mod.GetButton<ButtonWithTipComponent>(1);
                button.SetTextToTip(this.keyDominationLocked);
                button.SetTextColor(textColor);
                button.SetDisabled();
            }

            if (AwardsManager.IsModLocked(ModType.KingOfTheHill))
            {
                var button = this.mod.GetButton<ButtonWithTipComponent>(2);
                button.SetTextToTip(this.keyKingOfTheHillLocked);
                button.SetTextColor(textColor);
                button.SetDisabled();
            }
        }

        public void SelectPlayersIndex(int index)
        {
            this.players.Select(index);
        }

        public void SelectModeIndex(int index)
        {
            this.mode.Select(index);
        }

        public void SelectModIndex(int index)
        {
            this.mod.Select(index);
        }

        /// <summary>
        /// Button i is enabled only when i &gt;= playersCount - 2, and every button is disabled
        /// when playersCount is 4. Example: playersCount 3 disables button 0 and enables buttons 1
        /// and up; playersCount 2 enables them all.
        /// </summary>
        public void SetMinPlayers(int playersCount)
        {
            var fullTeam = false;
            if (playersCount == 4) fullTeam = true;
            for (int i = 0; i < this.players.buttons.Length; ++i)
                this.players.buttons[i].SetEnabledState(!fullTeam && i >= playersCount - 2);
        }
    }
}
