/*
 * Passes while the last deactivated skill recorded by the skills module matches skillType; it does
 * not consult the base counter.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;

namespace BRINOLIO.Database.AI.Conditions
{
	public class ConditionSkillStopped : ConditionInfoBase
	{
		public AISkillAssistant.SkillType skillType;

		public override bool CheckCondition(TriggerItem triggerItem)
		{
			var skills = Battle.current.skills;
			return skills.lastDeacivaterSkill == this.skillType;
		}
	}
}
