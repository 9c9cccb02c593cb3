using UnityEngine;

namespace BRINOLIO.Managers.Console.Modules
{
	/// <summary>
	/// Console lines saved under a short key (typed as "bind key line"), kept in PlayerPrefs
	/// between sessions; "bp key" plays one back.
	/// </summary>
	public class Bind
	{
		private const string PREF = "Console.Bind.";

		public void Add(string key, string command)
		{
			PlayerPrefs.SetString(Bind.PREF + key, command);
			PlayerPrefs.Save();
		}

		public bool Exists(string key)
		{
			return string.IsNullOrEmpty(PlayerPrefs.GetString(Bind.PREF + key, string.Empty)) == false;
		}

		/// <summary>
		/// The line saved under the key, or an empty string when there is none.
		/// </summary>
		public string Play(string key)
		{
			return PlayerPrefs.GetString(Bind.PREF + key, string.Empty);
		}
	}
}
