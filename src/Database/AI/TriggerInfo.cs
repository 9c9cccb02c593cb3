/*
 * Serialized trigger definition made of groups of elements, where each element pairs conditions
 * with actions and a rule for combining them. Groups and elements also hold runtime state
 * (isEnabled, isArrived) that TriggerItem drives, and Reset restores that state from the
 * serialized settings.
 */
using BRINOLIO.Database.AI.Actions;
using BRINOLIO.Database.AI.Conditions;
using UnityEngine;
using UnityEngine.Serialization;

namespace BRINOLIO.Database.AI
{
	[System.Serializable]
	public class TriggerInfo : DatabaseServerMonoItemInfo<TriggerInfo>
	{
	    [System.Serializable]
	    public class TriggerGroup
	    {
		    /// <summary>
		    /// Also serves as the group's name when SetGroupsEnabled matches groups by name.
		    /// </summary>
		    public string comment;
		    public TriggerElement[] elements;
		    /// <summary>
		    /// Serialized starting state; isEnabled is the runtime copy that actions change and
		    /// Reset restores.
		    /// </summary>
		    public bool enabled = true;
		    public bool isEnabled { get; set; }
		    
		    public void Reset()
		    {
			    this.isEnabled = this.enabled;
			    for (int i = 0; i < this.elements.Length; i++)
			    {
				    var element = this.elements[i];
				    if(element == null)
					    continue;
				    element.Reset();
			    }
		    }
	    }

#pragma warning disable 649
	    [System.Serializable]
	    public class TriggerElement
	    {
	       public enum ConditionType
	       {
		       Any,
		       All
	       }
		   
	        /// <summary>
	        /// Any fires when one condition passes; All needs every non-null condition to pass.
	        /// </summary>
	        public ConditionType conditionType = ConditionType.Any;
	        public ConditionInfoBase[] conditions;
	        public ActionInfoBase[] actions;
	        public bool isArrived { get; private set; }

	        /// <summary>
	        /// Uses up one firing on every non-null condition. The element stays arrived only if
	        /// all of those conditions now report arrived, so a condition with unlimited checks
	        /// keeps the element live.
	        /// </summary>
	        public void MarkArrived()
	        {
	            this.isArrived = true;
	            for (int i = 0; i < this.conditions.Length; i++)
	            {
		            var condition = this.conditions[i];
		            if(condition == null)
			            continue;
		            condition.MarkArrived();
	            }
	            for (int i = 0; i < this.conditions.Length; i++)
	            {
		            var condition = this.conditions[i];
		            if(condition == null)
			            continue;
		            this.isArrived &= condition.isArrived;
	            }
	        }

	        public void Reset()
	        {
	            this.isArrived = false;
	            for (int i = 0; i < this.conditions.Length; i++)
	            {
		            var condition = this.conditions[i];
		            if(condition == null)
			            continue;
		            condition.Reset();
	            }
	        }
	    }    
#pragma warning restore 649
	    
	    public TriggerGroup[] groups;
	}
}
