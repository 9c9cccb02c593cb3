/*
 * Asks the battle's AI module to show the next tutorial panel.
 */
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionShowNextPanel : ActionInfoBase
	{
		public override void UseAction(TriggerItem triggerItem)
		{
			Battle.current.ai.ShowNextTutorialPanel();
		}
	}
}
