/*
 * Enables or disables trigger groups of the owning trigger item, either all of them or those
 * picked by array position and by name.
 */
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionGroupSetState : ActionInfoBase
	{
		public bool all;
		/// <summary>
		/// Positions in the groups array of the trigger info.
		/// </summary>
		public int[] groupIndexes;
		/// <summary>
		/// Matched against each group's comment text; when both lists are non-empty, both are
		/// applied.
		/// </summary>
		public string[] groupNames;
		public bool enabledState = true;
		
		public override void UseAction(TriggerItem triggerItem)
		{
			if (this.all)
			{
				triggerItem.SetGroupsEnabled(this.enabledState);
			}
			else
			{
				if (this.groupIndexes.Length > 0)
					triggerItem.SetGroupsEnabled(this.enabledState, this.groupIndexes);
				if (this.groupNames.Length > 0)
					triggerItem.SetGroupsEnabled(this.enabledState, this.groupNames);
			}
		}
	}
}
