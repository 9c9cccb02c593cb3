/*
 * Generic bases for database items: the server variants add a clientId shown in the inspector, and
 * DatabaseItem exposes a static CreateInstance.
 */
using UnityEngine;

namespace BRINOLIO.Database
{
    public class DatabaseServerItem<T> : DatabaseItem<T> where T : ScriptableObject
    {
        [Header("Server Client ID")]
        public int clientId;
    }

	public class DatabaseServerItemInfo<T> : DatabaseItemInfo<T> where T : ScriptableObject
	{
		[Header("Server Client ID")]
		public int clientId;
	}

	public class DatabaseItem<T> : DatabaseItemBase where T : ScriptableObject
	{
        /// <summary>
        /// Passes name and filepath on to CreateTypedInstance, using the class's own type argument
        /// T.
        /// </summary>
        public static T CreateInstance(string name = null, string filepath = null)
		{
			return CreateTypedInstance<T>(name, filepath);
		}
		
		public static TType CreateTypedInstance<TType>(string name = null, string filepath = null) where TType : ScriptableObject
		{
			return null;
		}
	}
}
