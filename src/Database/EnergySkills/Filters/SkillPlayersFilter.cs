/*
 * Selects whole players as skill targets, keeping every player in the current battle whose
 * relation to the skill owner matches playerFilter through CompareMyRelations. It has no range:
 * startRange reads 0 and ignores writes, and InRange accepts any position.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Skills;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using BRINOLIO.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Filters
{
    [System.Serializable]
    public class SkillPlayersFilter : SkillFilterBase
    {
        [Header("Players Filter")]
        [Header("Player Type")]
        public PlayersFilter playerFilter;

        public override float startRange { get { return 0; } set { } }

        public override List<IModifiable> GetObjects(SkillElement element, float timeShift = 0.0f)
        {
            var player = element.owner;
            // With no owner the filter returns null rather than an empty list.
            if (player == null) return null;
            var players = Battle.current.players.players;
            var result =
                players.Where(x => Battle.current.players.CompareMyRelations(player, x, playerFilter) == true)
                    .Cast<IModifiable>()
                    .ToList();

            return result;
        }

        public override bool InRange(Vector2 position, Vector2 center)
        {
            return true;
        }
    }
}
