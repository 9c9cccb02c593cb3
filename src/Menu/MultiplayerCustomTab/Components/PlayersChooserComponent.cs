/*
 * Builds its buttons from linkers at init and labels each with the matching localization key.
 * Clicks go through OnSelect, which updates which buttons are enabled and then calls the callback
 * given to Init.
 */
using System;
using BRINOLIO.UI.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    /// <summary>
    /// Player count buttons; the chosen button is disabled and the others allowed by the minimum are enabled.
    /// </summary>
    public class PlayersChooserComponent : WindowComponent
    {
        public LinkerComponent[] linkers;
        public LocalizationKey[] localizations;

        private Action<int> onSelect;
        private ButtonComponent[] buttons;
        private int minPlayers;

        public override void OnInit()
        {
            base.OnInit();

            this.buttons = new ButtonComponent[linkers.Length];
            for (int i = 0; i < this.linkers.Length; ++i)
            {
                // Copied into a local so each lambda captures its own index and not the shared
                // loop variable.
                var index = i;
                this.linkers[i].Get(ref this.buttons[i]);
                this.buttons[i].SetCallback(() => this.OnSelect(index));
                // localizations needs at least as many entries as linkers.
                this.buttons[i].SetText(this.localizations[i]);
            }
        }

        public void Init(Action<int> onSelect)
        {
            this.onSelect = onSelect;
        }

        public void SetMinPlayers(int playersCount)
        {
            this.minPlayers = playersCount;
            var fullTeam = false;
            if (playersCount == 4) fullTeam = true;
            for (int i = 0; i < this.buttons.Length; ++i)
                this.buttons[i].SetEnabledState(!fullTeam && i >= playersCount - 2);
        }

        public void OnSelect(int index)
        {
            // Same rule as SetMinPlayers, and the chosen button is also disabled. Example: with
            // minPlayers 2 and three buttons, choosing index 1 enables buttons 0 and 2 and
            // disables button 1.
            for (int i = 0; i < this.buttons.Length; ++i) this.buttons[i].SetEnabledState(i != index && this.minPlayers != 4 && i >= this.minPlayers - 2);
            this.onSelect?.Invoke(index);
        }
    }
}
