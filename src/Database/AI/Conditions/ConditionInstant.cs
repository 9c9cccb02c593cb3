/*
 * Always passes and ignores the base counter.
 */
namespace BRINOLIO.Database.AI.Conditions
{
	public class ConditionInstant: ConditionInfoBase
	{
		public override bool CheckCondition(TriggerItem triggerItem)
		{
			return true;
		}
	}
}
