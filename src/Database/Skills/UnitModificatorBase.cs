/*
 * Generic Apply and Revert cast their argument to Unit with as and hand it to the typed abstract
 * pair, so any non-unit argument arrives there as null.
 */
namespace BRINOLIO.Database.Skills
{
    [System.Serializable]
    public abstract class UnitModificatorBase : ModificatorBase
    {
        public abstract void Apply(Gameplay.Modules.Units.Unit unit);
        public abstract void Revert(Gameplay.Modules.Units.Unit unit);
        public override void Apply<T>(T data) => this.Apply(data as Gameplay.Modules.Units.Unit);
        public override void Revert<T>(T data) => this.Revert(data as Gameplay.Modules.Units.Unit);
    }
}
