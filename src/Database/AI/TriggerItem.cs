/*
 * Runtime driver for one TriggerInfo. On each tick it advances its timers, then checks the
 * elements of enabled groups and runs the actions of those whose conditions pass. It also owns the
 * named values and timers that conditions and actions reach through GetValue and GetTimer. Enabled
 * flags, arrival flags and counters live on the info's groups, elements and conditions, which is
 * why the constructor resets all of them.
 */
using System.Linq;
using ME;
using BRINOLIO.Database.AI.TriggerContent;

namespace BRINOLIO.Database.AI
{
    public class TriggerItem
    {
	   public readonly TriggerInfo info;
	   /// <summary>
	   /// Keyed by the hash code of the name, with entries created on first lookup.
	   /// </summary>
	   private readonly SimpleDictionary<int, TriggerValue> values = new SimpleDictionary<int, TriggerValue>();
	   private readonly SimpleDictionary<int, TrgiggerTimer> timers = new SimpleDictionary<int, TrgiggerTimer>();

        public TriggerItem(TriggerInfo triggerInfo)
        {
	        this.info = triggerInfo;
	        for (int i = 0; i < this.info.groups.Length; i++)
	        {
		        var group = this.info.groups[i];
		        group.Reset();
	        }
        }

        public void AdvanceTick(float deltaTime)
        {
	        if (this.info == null)
		        return;
	        // Timers advance before any condition runs, so a timer that reaches zero on this tick
	        // already satisfies ConditionTimer on the same tick.
	        foreach (var timerKVP in this.timers)
	        {
		        timerKVP.Value.AdvanceTick(deltaTime);
	        }
	        for(int j = 0; j < this.info.groups.Length; ++j)
	        {
		        var group = this.info.groups[j];
		        if(!group.isEnabled)
			        continue;
		        for (int i = 0; i < group.elements.Length; i++)
		        {
			        var element = group.elements[i];
			        if(element.isArrived)
				        continue;
			        // All starts true and turns false at the first failing condition; Any starts
			        // false and turns true at the first passing one. With no conditions, All fires
			        // and Any does not.
			        var isTrigger = element.conditionType == TriggerInfo.TriggerElement.ConditionType.All;
			        for (int k = 0; k < element.conditions.Length; k++)
			        {
				        var condition = element.conditions[k];
				        if (condition == null)
					        continue;
				        var isChecked = condition.CheckCondition(this);
				        if (element.conditionType == TriggerInfo.TriggerElement.ConditionType.All)
				        {
					        if (!isChecked)
					        {
						        isTrigger = false;
						        break;
					        }
				        }
				        else if (isChecked)
				        {
					        isTrigger = true;
					        break; // any exists - ok
				        }
			        }
			        if (!isTrigger)
				        continue;
			        // The element is marked before its actions run, and actions that enable or
			        // disable groups affect groups later in the array on this same tick.
			        element.MarkArrived();
			        for (int k = 0; k < element.actions.Length; k++)
			        {
				        var action = element.actions[k];
				        if (action == null)
					        continue;
				        action.UseAction(this);
			        }
		        }
	        }
        }

        public TrgiggerTimer GetTimer(string name)
        {
	        TrgiggerTimer timer = null;
	        var hashCode = name.GetHashCode();
	        if(!this.timers.TryGetValue(hashCode, out timer))
	        {
		        timer = new TrgiggerTimer(name, this);
		        this.timers[hashCode] = timer;
	        }
	        return timer;
        }
        
        public TriggerValue GetValue(string name)
        {
	        TriggerValue result = null;
	        var hashCode = name.GetHashCode();
	        if(!this.values.TryGetValue(hashCode, out result))
	        {
		        result = new TriggerValue(name);
		        this.values[hashCode] = result;
	        }
	        return result;
        }

        public void SetGroupsEnabled(bool enabled, int[] indexes)
        {
	        for (int i = 0; i < this.info.groups.Length; i++)
	        {
		        // Indexes are positions in the groups array, and any index outside it matches
		        // nothing.
		        if(!indexes.Contains(i))
			        continue;
		        this.info.groups[i].isEnabled = enabled;
	        }
        }

        public void SetGroupsEnabled(bool enabled, string[] names)
        {
	        for (int i = 0; i < this.info.groups.Length; i++)
	        {
		        var group = this.info.groups[i];
		        // Names are compared with each group's comment as exact, case-sensitive strings.
		        if(!names.Contains(group.comment))
			        continue;
		        group.isEnabled = enabled;
	        }
        }

        public void SetGroupsEnabled(bool enabled)
        {
	        for (int i = 0; i < this.info.groups.Length; i++)
	        {
		        this.info.groups[i].isEnabled = enabled;
	        }
        }
    }
}
