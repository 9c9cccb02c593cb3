using UnityEngine.UI.Windows;

namespace BRINOLIO.Database
{
	/// <summary>
	/// One bound of the game versions an item is offered in; the bound counts only when enabled,
	/// and both bounds are inclusive.
	/// </summary>
	[System.Serializable]
	public class VersionCheck
	{
		public bool enabled;
		public Version version;
	}
}
