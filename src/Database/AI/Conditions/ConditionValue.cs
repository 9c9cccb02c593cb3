/*
 * Compares a named trigger value with value using the chosen comparison, after the base counter
 * check. A value looked up for the first time is created at zero.
 */
using BRINOLIO.Database.AI.TriggerContent;
using UnityEngine;

namespace BRINOLIO.Database.AI.Conditions
{
	public class ConditionValue : ConditionInfoBase
	{
		public enum Comparasion
		{
			Equals,
			NotEquals,
			Less,
			Greater
		}

		[Header("Value attributes")]
		public string valueName;
		public int value;
		public Comparasion comparasion;

		public override bool CheckCondition(TriggerItem triggerItem)
		{
			if (!base.CheckCondition(triggerItem))
				return false;
			var valueInfo = triggerItem.GetValue(this.valueName);
			switch (this.comparasion)
			{
				case Comparasion.Equals:
					if (valueInfo.value != this.value)
						return false;
					break;
				case Comparasion.NotEquals:
					if (valueInfo.value == this.value)
						return false;
					break;
				// Less passes when the stored value is below value: a stored 3 passes against 5,
				// while a stored 5 does not.
				case Comparasion.Less:
					if (valueInfo.value >= this.value)
						return false;
					break;
				case Comparasion.Greater:
					if (valueInfo.value <= this.value)
						return false;
					break;
			}
			return true;
		}
	}
}
