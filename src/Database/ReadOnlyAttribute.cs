using System;
using UnityEngine;

namespace BRINOLIO.Database
{
	/// <summary>
	/// Shows a field as read-only in the editor. With a field name, it is read-only only while that
	/// field of the same object holds the given value (true by default); the further flags are kept
	/// for the editor drawer.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ReadOnlyAttribute : PropertyAttribute
	{
		public readonly string fieldName;
		public readonly bool value;
		public readonly bool[] flags;

		public ReadOnlyAttribute()
		{
			this.value = true;
		}

		public ReadOnlyAttribute(string fieldName, bool value = true, params bool[] flags)
		{
			this.fieldName = fieldName;
			this.value = value;
			this.flags = flags;
		}
	}
}
