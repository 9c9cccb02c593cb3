/*
 * Base for skill modificators: Apply and Revert change an IModifiable, AdvanceTick reports whether
 * to keep it, and Clone copies it.
 */
namespace BRINOLIO.Database.Skills {
    [System.Serializable]
    public abstract class ModificatorBase {
        public abstract bool AdvanceTick(float deltaTime);
        public abstract void Apply<T>(T data) where T : IModifiable;
        public abstract void Revert<T>(T data) where T : IModifiable;
        public abstract ModificatorBase Clone();

        public virtual void OnUnitLost(Gameplay.Player player) {
            
        }
    }
}
