/*
 * Abstract ScriptableObject base for map modules; its Unload does nothing unless a subclass
 * overrides it.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Database {

	public abstract class MapModuleBase : UnityEngine.ScriptableObject, IUnloadableItem, IDatabaseItemModule, IProjectDependency {

        public virtual void Unload() {}

	}

}
