/// <summary>
/// Helpers for enum values stored as bit masks.
/// </summary>
public static class EnumBitmaskExtensions {

	/// <summary>
	/// Number of set bits, e.g. 5 (101) gives 2; a mask with one flag gives 1.
	/// </summary>
	public static int CountBits(this byte value) {

		var count = 0;
		while (value != 0) {
			count += value & 1;
			value >>= 1;
		}
		return count;

	}

}
