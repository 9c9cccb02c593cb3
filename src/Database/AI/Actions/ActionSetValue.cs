/*
 * Changes a named integer value held by the trigger item, creating it at zero on first use.
 * TriggerValue applies the chosen arithmetic, with value as the operand.
 */
using BRINOLIO.Database.AI.TriggerContent;
using UnityEngine;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionSetValue : ActionInfoBase
	{
		public enum ValueAction
		{
			Set,
			Increase,
			Decrease,
			Multiply,
			Devide
		}

		[Header("Value attributes")]
		public string valueName;
		public ValueAction action;
		public int value;
		
		public override void UseAction(TriggerItem triggerItem)
		{
			var valueInfo = triggerItem.GetValue(this.valueName);
			valueInfo.UseAction(this);
		}
	}
}
