/*
 * Passes once the named trigger timer has counted down, and keeps passing until that timer is
 * reset; a timer first looked up here starts as not arrived.
 */
using BRINOLIO.Database.AI.TriggerContent;
using UnityEngine;

namespace BRINOLIO.Database.AI.Conditions
{
	public class ConditionTimer : ConditionInfoBase
	{
		[Header("Timer attributes")]
		public string timerName;

		public override bool CheckCondition(TriggerItem triggerItem)
		{
			bool conditionValue = true;
			if(!base.CheckCondition(triggerItem))
				return false;
			var timer = triggerItem.GetTimer(this.timerName);
			return timer.isArrived == conditionValue;
		}
	}
}
