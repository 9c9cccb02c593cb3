using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Gameplay;

namespace BRINOLIO.UI.Gameplay.HUD
{
    /// <summary>
    /// One bar per player, each sized by that player's share of all units.
    /// </summary>
    public class PlayersBarComponent : ListComponent
    {
        private float allUnits;
        private Player[] players;
        private bool isDirty;
        
        public PlayersBarComponent() : base()
        {
        }

        public void Init(Player[] players)
        {
            this.players = players;

            Player prev = null;
            for (int i = 0; i < this.players.Length; ++i)
            {
                var player = this.players[i];
                
                {
                    var bar = this.AddItem<PlayersBarItemComponent>(true);
                    // prev is null for the first player, so the first bar gets whatever InAlliance
                    // returns for a null partner.
                    bar.SetPlayer(player, BRINOLIO.Gameplay.Battle.current.players.InAlliance(player, prev));
                    this.InitPlayer(bar, player);
                }

                prev = player;
            }
            
            // The total must be known before the first bars are laid out.
            this.UpdateMaxValue();

            this.isDirty = true;
        }

        public void InitPlayer(PlayersBarItemComponent bar, Player player)
        {
            // These lambdas are never removed, so each Init on the same players adds more of them.
            player.onUnitsChanged.AddListener((p) =>
            {
                this.UpdateMaxValue();
                this.isDirty = true;
            });

            player.onUnitsMaxChanged.AddListener((p) =>
            {
                this.UpdateMaxValue();
                this.isDirty = true;
            });
            
            this.OnItemUpdate(bar, player);
        }

        public void ApplyBattleFlags(BRINOLIO.Gameplay.BattleFlags prefs)
        {
            var items = this.GetItems<PlayersBarItemComponent>();
            foreach (var item in items)
            {
                item.ApplyBattleFlags(prefs);
            }
        }

        public void UpdateMoraleValues()
        {
            var items = this.GetItems<PlayersBarItemComponent>();
            for (int i = 0; i < items.Count; ++i)
            {
                items[i].UpdateMorale();
            }
        }

        public void UpdateMaxValue()
        {
            this.allUnits = 0;
            for (int i = 0; i < this.players.Length; ++i)
            {
                var player = this.players[i];
                this.allUnits += player.GetUnitsCount();
            }
        }

        /// <summary>
        /// Unit changes only mark the list dirty, so many events in one frame lead to a single
        /// relayout.
        /// </summary>
        protected void LateUpdate()
        {
            if (this.isDirty == true)
            {
                for (int i = 0, count = this.Count(); i < count; ++i)
                {
                    var bar = this.GetItem<PlayersBarItemComponent>(i);
                    this.OnItemUpdate(bar, bar.GetPlayer());
                }
            }

            this.isDirty = false;
        }

        public void OnItemUpdate(PlayersBarItemComponent bar, Player player)
        {
            var units = player.GetUnitsCount();
            // A zero total gives 0 instead of dividing by zero. With 30 of 120 units the bar's
            // flexibleWidth goes toward 0.25.
            var val = (this.allUnits <= 0f ? 0f : units / this.allUnits);
            bar.SetValue((int)units);
            bar.SetValue(val);
        }
        
    }
}
