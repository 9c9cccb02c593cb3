/*
 * Passes when the most recent skill use matches skillType and, unless checkOnlySkill is set, also
 * meets the affected-unit and affected-building limits. On success it stores that use's unique id.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;

namespace BRINOLIO.Database.AI.Conditions
{
	public class ConditionSkillUsed : ConditionInfoBase
	{
		public AISkillAssistant.SkillType skillType;
		public bool checkOnlySkill;
		public int[] affectedBuildingIds;
		public int affectedUnitsCount = -1;
		/// <summary>
		/// Unique id of the last use that passed, so that with unlimited checks (checkCount below
		/// 0) a single skill use is counted only once.
		/// </summary>
		private int lastCheckedSkillUniqueId = -1;
		
		public override bool CheckCondition(TriggerItem triggerItem)
		{
			if (!base.CheckCondition(triggerItem))
				return false;
			var skills = Battle.current.skills;
			if (skills.lastUsedSkill != this.skillType)
				return false;
			if(this.checkCount < 0 && this.lastCheckedSkillUniqueId == skills.lastUsedSkillUniqueId)
				return false;
			if (this.checkOnlySkill)
			{
				this.lastCheckedSkillUniqueId = skills.lastUsedSkillUniqueId;
				return true;
			}
			// A limit of 0 or less turns the unit-count test off.
			if (this.affectedUnitsCount > 0 && skills.lastAffectedUnitsCount < this.affectedUnitsCount)
				return false;
			if (this.affectedBuildingIds != null && this.affectedBuildingIds.Length > 0)
			{
				var affectedBuildings = skills.GetLastAffectedBuildings();
				if(affectedBuildings == null || affectedBuildings.Count == 0)
					return false;
				// Every affected building must appear in affectedBuildingIds: with ids {3, 5},
				// buildings [3] pass and buildings [3, 7] fail.
				for (int i = 0; i < affectedBuildings.Count; ++i)
				{
					var isExists = false;
					var buildingId = affectedBuildings[i];
					for (int j = 0; j < this.affectedBuildingIds.Length; ++j)
					{
						if (this.affectedBuildingIds[j] == buildingId)
						{
							isExists = true;
							break;
						}
					}
					if (isExists == false)
						return false;
				}
			}
			this.lastCheckedSkillUniqueId = skills.lastUsedSkillUniqueId;
			return true;
		}
	}
}
