/*
 * Builds the player groups for a match from a map's player slots. The constructor pairs each map
 * player with the custom-game room slot of the same index, then has MapsManager split that list
 * into groups for the mode. The temporary list goes back to its pool, while the groups list comes
 * from a pool and is released in the finalizer. GetPlayers flattens the groups back into one list.
 */
using System.Collections.Generic;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;

namespace BRINOLIO.Managers {
    
    public class ConnectedGroup {

        public int playersCount;
        public Mode mode;
        public List<PlayersGroup> groups;

        public ConnectedGroup(MapBaseInfo mapInfo, Mode mode) {

            this.groups = ME.ListPool<PlayersGroup>.Get();
            var players = mapInfo.GetPlayers();
            var connected = ME.ListPool<PlayerConnectionInfo>.Get();
            for (int i = 0; i < players.Count; ++i) {

                // Room slot i is read for map player i, so the room must have a slot for every
                // index the map has.
                var slot = CustomGameManager.GetRoom().GetSlot(i);
                connected.Add(new PlayerConnectionInfo(slot.userInfo, players[i].player.color, players[i].team));

            }

            this.playersCount = players.Count;
            this.mode = mode;
            MapsManager.GetPlayerGroups(mode, connected, this.groups);

            ME.ListPool<PlayerConnectionInfo>.Release(connected);

        }

        ~ConnectedGroup() {

            ME.ListPool<PlayersGroup>.Release(this.groups);

        }

        public void GetPlayers(List<PlayerConnectionInfo> outPlayers) {

            for (int i = 0; i < this.groups.Count; ++i) {

                var group = this.groups[i];
                // Appends without clearing outPlayers, so a caller wanting only these players
                // passes an empty list.
                outPlayers.AddRange(group.players);

            }

        }

    }

    public class PlayersGroup {

        public int team;
        public List<PlayerConnectionInfo> players = new List<PlayerConnectionInfo>();

        public PlayersGroup(PlayerConnectionInfo info) {

            // A null info gives team 0, and null is still added to players.
            this.team = (info != null ? info.info.team : 0);
            this.Add(info);

        }

        public void Add(PlayerConnectionInfo info) {

            this.players.Add(info);

        }

    }

}
