/*
 * Modifiers for map points: the generic Apply and Revert cast to PointInfo with as and pass it to
 * the typed abstract methods, so a non-PointInfo argument arrives as null.
 * PointVisualModificatorBase adds no members.
 */
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Database.Skills
{
    [System.Serializable]
    public abstract class PointModificatorBase : ModificatorBase
    {
        public abstract void Apply(PointInfo point);
        public abstract void Revert(PointInfo point);
        public override void Apply<T>(T data) => this.Apply(data as PointInfo);
        public override void Revert<T>(T data) => this.Revert(data as PointInfo);
    }
    
    [System.Serializable]
    public abstract class PointVisualModificatorBase : PointModificatorBase
    {
    }
}
