/*
 * Overwrites skill energy either for the players chosen by a PlayerType or for the local player
 * only. It also switches the local player's forever mode for skills.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Managers.Console.SubModules.Battle
{
    [Alias("s"), AccessLevel(AccessGroup.Admin)]
    public class Skills : SubModuleBattle
    {
        [Executable, Help("Set skills energy")]
        public string SetEnergy(PlayerType playerType, int value)
        {
            List<Player> result = GetPlayers(playerType);

            foreach (var player in result) 
            {
                // The value is assigned directly, and then the player's onUnitLost event is raised
                // as the change notification. Energy does the same for the local player.
                player.skillEnergy = value;
                player.onUnitLost.Invoke(player);
            }

            return string.Empty;
        }

        [Executable, Help("Set skills energy")]
        public string Energy(int value)
        {
            var player = battle.players.me;
            player.skillEnergy = value;
            player.onUnitLost.Invoke(player);

            return string.Empty;
        }

        [Executable, Help("Set skills forever mode")]
        public string Forever(bool mode)
        {
            var player = battle.players.me;
            player.SetSkillForeverState(mode);
            
            return string.Empty;
        }
    }
}
