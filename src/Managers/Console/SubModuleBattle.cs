/*
 * Gives the battle console commands a shared base for reaching the running battle and picking
 * players out of it. The battle property reads Battle.current on every access, so a command always
 * sees the battle that is live when it runs. GetPlayer looks up one player by color. GetPlayers
 * turns a PlayerType selector into a filtered list, and the Morale, Skills, Units and Villages
 * commands loop over that list.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay;
using BRINOLIO.Database;
using Team = BRINOLIO.Database.MapInfo.Team;

namespace BRINOLIO.Managers.Console
{
    public class SubModuleBattle : SubModuleBase
    {
        protected Battle battle { get { return Battle.current; } }

        /// <summary>
        /// Returns the first player whose color matches, or null when there is no match. The Owner
        /// commands check for that null before they use the result.
        /// </summary>
        public Player GetPlayer(RaceInfo.PlayerColor playerColor)
        {
            return battle.players.allPlayers.FirstOrDefault(player => player.info.color == playerColor);
        }

        public List<Player> GetPlayers(PlayerType playerType)
        {
            // The predicate starts out rejecting everyone, so a PlayerType value without a case
            // below produces an empty list instead of an error.
            System.Func<Player, bool> predicate = (player => false);

            switch (playerType)
            {
                case PlayerType.Team1:
                    predicate = (player => player.team == Team.Team1); break;
                case PlayerType.Team2:
                    predicate = (player => player.team == Team.Team2); break;
                case PlayerType.Team3:
                    predicate = (player => player.team == Team.Team3); break;
                case PlayerType.Team4:
                    predicate = (player => player.team == Team.Team4); break;
                case PlayerType.Blue:
                    predicate = (player => player.info.color == RaceInfo.PlayerColor.Blue); break;
                case PlayerType.Green:
                    predicate = (player => player.info.color == RaceInfo.PlayerColor.Green); break;
                case PlayerType.Red:
                    predicate = (player => player.info.color == RaceInfo.PlayerColor.Red); break;
                case PlayerType.Orange:
                    predicate = (player => player.info.color == RaceInfo.PlayerColor.Orange); break;
                case PlayerType.Neutral:
                    predicate = (player => player.info.color == RaceInfo.PlayerColor.Neutral); break;
                case PlayerType.All:
                    predicate = (player => true); break;
            }

            // A new list is built on every call, so callers can keep or change it without altering
            // the battle's own player collection.
            List<Player> result = new List<Player>();

            foreach (var player in battle.players.allPlayers)
            {
                if (predicate(player))
                {
                    result.Add(player);
                }
            }

            return result;
        }
    }
}
