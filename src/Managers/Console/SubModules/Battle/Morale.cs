/*
 * Sets morale points or morale level for the players chosen by a PlayerType, and switches morale
 * ignoring on or off for every player present at call time.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Managers.Console.SubModules.Battle
{
    [Alias("m"), AccessLevel(AccessGroup.Admin)]
    public class Morale : SubModuleBattle
    {
        [Executable, Help("Setup morale points")]
        public string Set(PlayerType playerType, float value)
        {
            var result = GetPlayers(playerType);

            foreach (var player in result) 
            {
                player.SetMoralePoints(value);
                // onMoraleChanged is raised after each direct set so that its subscribers receive
                // the player with the new value.
                player.onMoraleChanged.Invoke(player);
            }
            
            return string.Empty;
        }

        [Executable, Help("Setup morale level")]
        public string SetLevel(PlayerType playerType, int value)
        {
            List<Player> result = GetPlayers(playerType);

            foreach (var player in result)
            {
                // Takes the same path as Set, but works on the morale level instead of the points,
                // and is followed by the same notification.
                player.SetMoraleLevel(value);
                player.onMoraleChanged.Invoke(player);
            }

            return string.Empty;
        }

        [Executable, Help("Sets morale off")]
        public string Disable()
        {
            List<Player> result = GetPlayers(PlayerType.All);

            foreach (var player in result) 
            {
                // Disable calls IgnoreMoraleBegin on each player and Enable calls IgnoreMoraleEnd,
                // so the two commands work as a begin/end pair over all players.
                player.IgnoreMoraleBegin();
            }

            return string.Empty;
        }

        [Executable, Help("Sets morale on")]
        public string Enable()
        {
            List<Player> result = GetPlayers(PlayerType.All);

            foreach (var player in result) 
            {
                player.IgnoreMoraleEnd();
            }

            return string.Empty;
        }
    }
}
