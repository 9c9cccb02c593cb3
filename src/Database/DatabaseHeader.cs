/*
 * Loads a resource from resourcesPath and, when it is found, resets it to defaults through
 * IDatabaseItemBase before returning it; a missing resource returns null.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace BRINOLIO.Database
{
	public class DatabaseHeader : ScriptableObject
	{
		public string resourcesPath;
		public bool isMono;

		public T Load<T>() where T : UnityEngine.Object
		{
			var result = Resources.Load<T>(this.resourcesPath);
			if (result != null)
				(result as IDatabaseItemBase).ResetToDefault();
			return result;
		}
	}
}
