/*
 * Base asset for database items whose identity is their id. When inDatabase is set, Equals,
 * GetHashCode and the == and != operators compare ids, falling back to Unity instance ids when
 * both ids are 0. Items with inDatabase cleared use the default object equality.
 */
using BRINOLIO.Gameplay.Modules;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database
{
	public class Constants
	{
		public const string CONTEXT_MENU_PATH = "Assets/Create/Database/";
	}
	
	public class DatabaseItemBase : ScriptableObject, IDatabaseItem, IDatabaseItemBase
	{
		[ReadOnly]
		public long id;
		public VersionCheck versionFrom;
		public VersionCheck versionTo;
		public bool testVariantCheck;
		[BitMask(typeof(TestVariantMask))]
		public TestVariantMask testVariant;
		public bool inDatabase = true;
		
		public override bool Equals(object obj)
		{
			if (this.inDatabase == false)
				return base.Equals(obj);
			var dbItem = obj as DatabaseItemBase;
			if (dbItem == null)
				return false;
			// For example, two assets with id 42 are equal, while two assets with id 0 are equal
			// only if they are the same instance.
			if (this.id == 0 && dbItem.id == 0)
				return this.GetInstanceID() == dbItem.GetInstanceID();
			return this.id == dbItem.id;
		}

		public override int GetHashCode()
		{
			if (this.inDatabase == false)
				return base.GetHashCode();
			return this.id.GetHashCode();
		}

		public static bool operator ==(DatabaseItemBase x, DatabaseItemBase y)
		{
			// These operators replace UnityEngine.Object's own == for this type, so a null test
			// here checks only for a null reference.
			if (System.Object.ReferenceEquals(x, null) && System.Object.ReferenceEquals(y, null))
				return true;
			if (System.Object.ReferenceEquals(x, null) || System.Object.ReferenceEquals(y, null))
				return false;
			return x.Equals(y);
		}

		public static bool operator !=(DatabaseItemBase x, DatabaseItemBase y)
		{
			if (System.Object.ReferenceEquals(x, null) && System.Object.ReferenceEquals(y, null))
				return false;
			if (System.Object.ReferenceEquals(x, null) || System.Object.ReferenceEquals(y, null))
				return true;
			return !x.Equals(y);
		}

		public virtual void ResetToDefault()
		{

		}
	}
}
