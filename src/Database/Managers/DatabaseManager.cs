/*
 * Loads the DatabaseMap asset from Resources during manager initialization and exposes it through
 * static methods that forward to the single instance's map. Initialize must have finished before
 * any static accessor runs, since each reads instance.database.
 */
using System.Collections;
using BRINOLIO.Managers;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay.Scene.Shadows;
using UnityEngine;

namespace BRINOLIO.Database.Managers {

    public class DatabaseManager : BaseManager<DatabaseManager>, IManager {

        DatabaseMap database;
        
        public override IEnumerator Initialize(System.Action callback) {

            // A missing asset stops initialization with an exception instead of leaving database
            // null for later calls.
            this.database = Resources.Load<DatabaseMap>("Data/Database/DatabaseMap");
            if (this.database == null) throw new UnityException("Database not found!");
            this.database.ResetToDefault();

            yield return base.Initialize(callback);

        }

        #region public static functions
        public static Material GetGrayscale() {
            return DatabaseManager.GetSource<Material>(db => { return db.grayscale; });
        }

        public static T GetFilteredMonoFirst<T>(System.Func<T, bool> predicate = null) where T : DatabaseMonoItemBase {
            return DatabaseManager.instance.database.GetFilteredMonoFirst<T>(predicate);
        }

        public static T[] GetFilteredMono<T>(System.Func<T, bool> predicate = null) where T : DatabaseMonoItemBase {
            return DatabaseManager.instance.database.GetFilteredMono<T>(predicate);
        }

        public static T GetFilteredFirst<T>(System.Func<T, bool> predicate = null) where T : DatabaseItemBase {
            return DatabaseManager.instance.database.GetFilteredFirst<T>(predicate);
        }

        public static T[] GetFiltered<T>(System.Func<T, bool> predicate = null) where T : DatabaseItemBase {
            return DatabaseManager.instance.database.GetFiltered<T>(predicate);
        }

        /// <summary>
        /// Applies the selector to the loaded map so callers can read any field without holding the
        /// map; GetGrayscale fetches the grayscale material this way.
        /// </summary>
        public static T GetSource<T>(System.Func<DatabaseMap, T> predicate) {

            return predicate(DatabaseManager.instance.database);

        }
        #endregion

    }

}
