/*
 * Changes the time scale of one module group of the battle. The change is either immediate or
 * tweened from the current scale to the target over switchDuration.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionSetTimeScale : ActionInfoBase
	{
		public float scale = 1f;
		public float switchDuration = 0.2f;
		public ModuleBase.ModuleGroup group = ModuleBase.ModuleGroup.Gameplay;
		/// <summary>
		/// A tag owned by this instance, so that a later call can find and cancel the transition
		/// this action started.
		/// </summary>
		private readonly object tweenerTag = new object();
		
		public override void UseAction(TriggerItem triggerItem)
		{
			// Cancelling first keeps an unfinished earlier transition from writing its values over
			// the new scale.
			TweenerGlobal.instance.removeTweens(this.tweenerTag);
			if (this.switchDuration <= 0f)
			{
				Battle.current.SetTimeScale(this.group, this.scale);
				return;
			}

			var startTimeScale = Battle.current.GetTimeScale(this.group);
			TweenerGlobal.instance
				.addTween(this, this.switchDuration, startTimeScale, this.scale)
				.tag(this.tweenerTag)
				.onUpdate((obj, s) => {
					Battle.current.SetTimeScale(this.group, s);
				});
		}
	}
}
