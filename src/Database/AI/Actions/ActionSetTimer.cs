/*
 * Applies a start, pause or reset to a named timer of the trigger item, creating the timer on
 * first use; the timer itself carries out the action.
 */
using BRINOLIO.Database.AI.TriggerContent;
using UnityEngine;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionSetTimer : ActionInfoBase
	{
		[Header("Timer attributes")]
		public string timerName;
		/// <summary>
		/// Read only for Start, where it becomes the timer's duration.
		/// </summary>
		public float value;
		[Header("Coose 'Set' action if you want to change timer attributes")]
		public TimerAction action;
		
		public enum TimerAction
		{
			Start,
			Pause,
			Reset,
		}
		
		public override void UseAction(TriggerItem triggerItem)
		{
			var timer = triggerItem.GetTimer(this.timerName);
			timer.ApplyAction(this);
		}
	}
}
