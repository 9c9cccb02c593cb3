/*
 * Exposes the product version as one shared, read-only static value.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO
{
	public static class ProductInfo
	{
		public readonly static Version VERSION = new Version(2, 0, 4, "b");
	}
}
