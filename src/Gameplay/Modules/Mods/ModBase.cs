/*
 * Base for game modes that holds the gameplay control. battle always reads Battle.current; the
 * constructor's battle argument is not stored. Subclasses must supply modType and TestPlayer, and
 * the other hooks are empty virtuals.
 */
using System;

namespace BRINOLIO.Gameplay.Modules.Mods {

	[Serializable]
	public abstract class ModBase : IMod {

		public abstract ModType modType { get; }
		
		public IGameplayControl gameplayControl { get; private set; }

		public ModBase(IGameplayControl gameplayControl, Battle battle) {
			this.gameplayControl = gameplayControl;
		}

		public Battle battle {
			get {
				return Battle.current;
			}
		}

		public virtual void Start() {
		}

		public virtual void Finilize() {
		}


		public virtual void AdvanceTick(float deltaTime) {
		}

		public virtual void Update(float deltaTime) {
		}

		public abstract bool TestPlayer(Player player);

	}
}
