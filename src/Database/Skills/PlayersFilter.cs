/*
 * Builds the list of players a skill element targets, chosen by ownerFilter relative to the
 * element's owner in the current battle; GetPlayers fills and returns one reused list.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    using Gameplay.Scene;
    using Gameplay.Modules;
    using static Gameplay.Modules.PlayersModule;

    public class PlayersFilter<T> : SkillInfoElement<T> where T : SkillInfoElementBase {

        [Header("Players Filter")]
        public PlayersFilter ownerFilter;

        /// <summary>
        /// Every GetPlayers call reuses this list, so the next call overwrites the returned list;
        /// callers that keep it must copy it.
        /// </summary>
        private List<Player> tmpPlayers = new List<Player>();

        public List<Player> GetPlayers() {

            this.tmpPlayers.Clear();
            if (this.ownerFilter == PlayersFilter.All) {

                this.tmpPlayers.AddRange(this.battle.players.allPlayers);

            } else if (this.ownerFilter == PlayersFilter.Me) {

                this.tmpPlayers.Add(this.owner);

            } else if (this.ownerFilter == PlayersFilter.Allies) {

                var allies = this.battle.players.GetAllies(this.owner);
                if (allies != null) this.tmpPlayers.AddRange(allies);

            } else if (this.ownerFilter == PlayersFilter.AlliesAndMe) {

                // Allies come first and then the owner, so the owner is the last entry for this
                // filter.
                var allies = this.battle.players.GetAllies(this.owner);
                if (allies != null) this.tmpPlayers.AddRange(allies);
                this.tmpPlayers.Add(this.owner);

            } else if (this.ownerFilter == PlayersFilter.Enemies) {

                this.tmpPlayers.AddRange(this.battle.players.GetEnemies(this.owner));

            } else if (this.ownerFilter == PlayersFilter.Neutral) {

                this.tmpPlayers.Add(this.battle.players.neutral);

            }

            // A filter value that matches no branch returns an empty list.
            return this.tmpPlayers;

        }

    }

}
