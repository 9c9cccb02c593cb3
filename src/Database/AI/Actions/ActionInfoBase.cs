/*
 * Base component for trigger actions: TriggerItem calls UseAction with itself when an element
 * fires.
 */
using UnityEngine;

namespace BRINOLIO.Database.AI.Actions
{
	public abstract class ActionInfoBase : MonoBehaviour, IActionInfo
	{
		/// <summary>
		/// Three-state switch where Nothing leaves a setting as it is.
		/// </summary>
		public enum AttributeAction
		{
			Nothing,
			Enable,
			Disable
		}
		
		public abstract void UseAction(TriggerItem triggerItem);
	}
}
