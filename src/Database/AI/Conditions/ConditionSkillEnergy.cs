/*
 * Passes after the base counter check when the local player's skillEnergy has reached at least
 * energy; for example, 50 passes when energy is 50.
 */
using BRINOLIO.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.AI.Conditions
{
	public class ConditionSkillEnergy : ConditionInfoBase
	{
		[Header("Energy attributes")]
		public float energy;

		public override bool CheckCondition(TriggerItem triggerItem)
		{
			if (!base.CheckCondition(triggerItem))
				return false;
			var me = Battle.current.players.me;
			return me.skillEnergy >= this.energy;
		}
	}
}
