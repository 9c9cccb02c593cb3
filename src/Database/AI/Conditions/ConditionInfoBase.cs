/*
 * Base for trigger conditions with a shared firing counter: CheckCondition passes while firings
 * remain, MarkArrived uses one up, and Reset restores the counter to checkCount.
 */
using UnityEngine;

namespace BRINOLIO.Database.AI.Conditions
{
	public abstract class ConditionInfoBase : MonoBehaviour, IConditionInfo
	{
		[Header("Check counter")]
		public int checkCount = 1;
		public bool isArrived { get; protected set; }
		public int counter { get; private set; }
		
		public virtual bool CheckCondition(TriggerItem triggerItem)
		{
			// With a checkCount of 2, the check passes at counters 2 and 1 and fails at 0; a
			// checkCount of 0 never passes, and -1 always passes because MarkArrived never lowers
			// it.
			return this.counter <= -1 || this.counter > 0;
		}

		public void MarkArrived()
		{
			if (this.counter <= -1)
				return;
			this.isArrived = true;
			--this.counter;
		}

		public void Reset()
		{
			this.isArrived = false;
			this.counter = this.checkCount;
		}
	}
}
