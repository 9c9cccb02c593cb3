/*
 * Data-free PropertyAttribute that only marks a field for inspector drawing.
 */
using UnityEngine;

public class TimeUpdateAttribute : PropertyAttribute {
	
	public TimeUpdateAttribute() {
	}

}
