/*
 * Cave point module: the constructor only forwards the point to the base class, and Init does
 * nothing.
 */
namespace BRINOLIO.Gameplay.Modules.Gameplay.PointModules{
    public class CaveModule : PointInfo.Module{
        public CaveModule(PointInfo pointInfo) : base(pointInfo){
        }

        public void Init(Database.Map.MapPointsModule.PointInfo info){
        }
    }
}
