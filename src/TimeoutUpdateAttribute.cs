/*
 * Data-free marker attribute; without AttributeUsage it takes the default targets.
 */
using System;

public class TimeoutUpdateAttribute : Attribute {
	
	public TimeoutUpdateAttribute() {
	}

}
