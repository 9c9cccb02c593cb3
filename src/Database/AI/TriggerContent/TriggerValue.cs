/*
 * Named integer owned by a trigger item, starting at 0 and changed through UseAction, which
 * returns the new value.
 */
using BRINOLIO.Database.AI.Actions;

namespace BRINOLIO.Database.AI.TriggerContent
{
	public class TriggerValue
	{
		public readonly string name;
		public int value { get; private set; }

		public TriggerValue(string name)
		{
			this.name = name;
		}
		
		public float UseAction(ActionSetValue valueAction)
		{
			switch (valueAction.action)
			{
				case ActionSetValue.ValueAction.Set:
					this.value = valueAction.value;
					break;
				case ActionSetValue.ValueAction.Decrease:
					this.value -= valueAction.value;
					break;
				case ActionSetValue.ValueAction.Increase:
					this.value += valueAction.value;
					break;
				case ActionSetValue.ValueAction.Multiply:
					this.value *= valueAction.value;
					break;
				// Integer division truncates toward zero: Devide by 2 turns 7 into 3 and -7 into
				// -3.
				case ActionSetValue.ValueAction.Devide:
					this.value /= valueAction.value;
					break;
			}
			return value;
		}

		public override int GetHashCode()
		{
			return this.name.GetHashCode();
		}
	}
}
