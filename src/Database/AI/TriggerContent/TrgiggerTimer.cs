/*
 * Countdown timer owned by a trigger item and keyed by name. A Start action loads duration and
 * time, AdvanceTick counts down only while the timer is started, and reaching zero sets isArrived
 * and stops the timer.
 */
using BRINOLIO.Database.AI.Actions;

namespace BRINOLIO.Database.AI.TriggerContent
{
	public class TrgiggerTimer
	{
		public readonly string name;
		public readonly TriggerItem triggerItem;
		public float time { get; private set; }
		public float duration { get; private set; }
		public bool isStarted { get; private set; }
		public bool isArrived { get; private set; }

		public TrgiggerTimer(string name, TriggerItem trigger)
		{
			this.name = name;
			this.triggerItem = trigger;
		}
		
		public override int GetHashCode()
		{
			return this.name.GetHashCode();
		}

		public void AdvanceTick(float deltaTime)
		{
			if (this.isStarted == false)
				return;
			// If time is 1 and a tick of 1.5 arrives, time is clamped to 0 and the timer arrives.
			this.time -= deltaTime;
			if (this.time > 0f)
				return;
			this.time = 0f;
			this.isArrived = true;
			this.isStarted = false;
		}

		/// <summary>
		/// Only Start reads the action's value. Pause keeps the remaining time, and Reset refills
		/// time from the last duration without starting the timer.
		/// </summary>
		public void ApplyAction(ActionSetTimer actionSetTimer)
		{
			switch (actionSetTimer.action)
			{
				case ActionSetTimer.TimerAction.Start:
					this.duration = actionSetTimer.value;
					this.time = this.duration;
					this.Start();
					break;
				case ActionSetTimer.TimerAction.Pause:
					this.Pause();
					break;
				case ActionSetTimer.TimerAction.Reset:
					this.Reset();
					break;
			}
		}

		public void Start()
		{
			this.isStarted = true;
		}

		public void Reset()
		{
			this.isArrived = false;
			this.time = this.duration;
		}

		public void Pause()
		{
			this.isStarted = false;
		}
	}
}
