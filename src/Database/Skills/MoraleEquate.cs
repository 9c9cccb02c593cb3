/*
 * Sets every non-neutral player's morale points to the average of their current values when the
 * skill activates. With no such players it returns before averaging, so Average never runs on an
 * empty sequence.
 */
using System.Linq;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.Skills
{
    public class MoraleEquate : SkillInfoElement<MoraleEquate>
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            var players = battle.players.allPlayers.Where(x => x != battle.players.neutral);
            if (!players.Any())
            {
                return;
            }

            // Example: two players with 10 and 30 morale points both end with 20.
            var averageMoralePoints = players.Average(x => x.GetMoralePoints());
            foreach (var player in players)
            {
                player.SetMoralePoints(averageMoralePoints);
            }
        }
    }
}
