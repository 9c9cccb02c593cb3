using UnityEngine;

/// <summary>
/// Marks an enum field to be edited as a set of flags of the given enum type.
/// </summary>
public class BitMaskAttribute : PropertyAttribute {

	public System.Type propType;

	public BitMaskAttribute(System.Type type) {
		this.propType = type;
	}

}
