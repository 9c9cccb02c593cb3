/*
 * Defines the MonoBehaviour base for database items and generic subclasses adding localization
 * keys, icons and a server client id. Items in the database compare and hash by id, falling back
 * to Unity instance identity when both ids are zero; items with inDatabase cleared use plain
 * object equality.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization;
using Debug = UnityEngine.Debug;

namespace BRINOLIO.Database {
    public class DatabaseMonoItemBase : MonoBehaviour, IDatabaseMonoItem, IDatabaseItemBase {

        [ReadOnly]
        public long id;

        public VersionCheck versionFrom;
        public VersionCheck versionTo;

        public bool testVariantCheck;

        [BitMask(typeof(TestVariantMask))]
        public TestVariantMask testVariant;

        public bool inDatabase = true;

        /// <summary>
        /// Only this item's inDatabase flag picks the mode. Example: two items with id 0 are equal
        /// only if they are the same Unity object, while two items with id 5 are equal even as
        /// different objects.
        /// </summary>
        public override bool Equals(object obj) {

            if (this.inDatabase == false) return base.Equals(obj);

            var other = obj as DatabaseMonoItemBase;
            if ((object)other == (object)null) return false;

            if (this.id == 0 &&
                other.id == 0) return this.GetInstanceID() == other.GetInstanceID();

            return this.id == other.id;
        }

        public override int GetHashCode() {

            // Hashing by id keeps equal items hashing alike; all id-0 items share one hash and
            // Equals then tells them apart by instance.
            if (this.inDatabase == false) return base.GetHashCode();

            return this.id.GetHashCode();
        }

        public static bool operator ==(DatabaseMonoItemBase x, DatabaseMonoItemBase y) {

            // ReferenceEquals tests the reference only, so these checks neither use Unity's
            // destroyed-object null comparison nor recurse into this operator.
            if (ReferenceEquals(x, null) &&
                ReferenceEquals(y, null)) return true;

            if (ReferenceEquals(x, null) ||
                ReferenceEquals(y, null)) return false;

            // At this point each object is guaranteed to be non-null:
            return x.Equals(y);
        }

        public static bool operator !=(DatabaseMonoItemBase x, DatabaseMonoItemBase y) {

            if (ReferenceEquals(x, null) &&
                ReferenceEquals(y, null)) return false;

            if (ReferenceEquals(x, null) ||
                ReferenceEquals(y, null)) return true;

            // At this point each object is guaranteed to be non-null:
            return !(x.Equals(y));

        }

        public virtual void ResetToDefault() {

        }

    }

    public class DatabaseMonoItem<T> : DatabaseMonoItemBase where T : MonoBehaviour {

        public static void CreateInstance() {
            
            

        }

    }

    public class DatabaseServerMonoItemInfo<T> : DatabaseMonoItemInfo<T> where T : MonoBehaviour {

        [Header("Server Client ID")]
        public int clientId;

    }

    public class DatabaseMonoItemInfo<T> : DatabaseMonoItem<T> where T : MonoBehaviour {

        [Header("Info")]
        public LocalizationKey title;
        public LocalizationKey description;

        [Header("Icons")]
        [SerializeField] private Sprite iconSmall;
        [SerializeField] private Sprite icon;
        [SerializeField] private Sprite iconLarge;

        /// <summary>
        /// Picks the sprite for the requested size and falls back to the normal sprite when that
        /// slot is empty or the size is not one of the three cases.
        /// </summary>
        public Sprite GetIcon(IconSize size) {
            
            var icon = (Sprite)null;
            switch (size) {
                
                case IconSize.Small: {
                    
                    icon = this.iconSmall;
                    break;
                    
                }
                
                case IconSize.Normal: {
                    
                    icon = this.icon;
                    break;

                }

                case IconSize.Large: {
                    
                    icon = this.iconLarge;
                    break;
                    
                }

            }

            if (icon == null) {

                icon = this.icon;

            }
            return icon;

        }

    }

}
// Holoville/Game/Plugins/MonoDatabase.cs
