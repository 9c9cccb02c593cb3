/*
 * Kills every unit owned by the chosen players, or passes all of their units to one player given
 * by color.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Managers.Console.SubModules.Battle
{
    [Alias("u"), AccessLevel(AccessGroup.Admin)]
    public class Units : SubModuleBattle
    {
        [Executable, Help("Kill units owned by specified players")]
        public string Kill(PlayerType playerType)
        {
            List<Player> result = GetPlayers(playerType);

            // Matching units are collected into a separate list first and killed afterwards, so
            // Kill never runs while the unit groups are being enumerated.
            List<Unit> resultUnits = new List<Unit>();

            foreach (var unitGroup in battle.units.groups)
                foreach (var u in unitGroup.units)
                    if (result.Contains(u.owner))
                        resultUnits.Add(u);

            // i counts the kills for the report line. For example, three red units give "Killed
            // Red: 3".
            int i = 0;

            foreach (var unit in resultUnits)
            {
                unit.Kill(BRINOLIO.Gameplay.PlayerStatistic.Key.UnitsDeadBySkills, noSoul: false, noDecrease: false, noPuff: false, effectType: BRINOLIO.Gameplay.Scene.UnitSoulDrawer.EffectType.None);
                ++i;
            }

            screen.AddLine(string.Format("Killed {0}: {1}", playerType.ToString(), i));

            return string.Empty;
        }

        [Executable, Help("Changes units owner")]
        public string Owner(PlayerType fromPlayer, RaceInfo.PlayerColor toPlayer)
        {
            List<Player> result = GetPlayers(fromPlayer);

            Player toPlayerObject = GetPlayer(toPlayer);

            // When no player has the target color, the command returns an error message and no
            // ownership changes.
            if (toPlayerObject != null)
            {
                foreach (var player in result)
                {
                    battle.units.ChangeOwner(player, toPlayerObject);
                }
            }
            else
            {
                return "Player `" + toPlayer + "` not found";
            }

            return string.Empty;
        }
    }
}
