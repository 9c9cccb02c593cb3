/*
 * Generic Apply and Revert cast their argument to Gameplay.Player with as and pass it to the typed
 * abstract pair, so a non-player argument arrives as null.
 */
namespace BRINOLIO.Database.Skills
{
    [System.Serializable]
    public abstract class PlayerModificatorBase : ModificatorBase
    {
        public abstract void Apply(Gameplay.Player player);
        public abstract void Revert(Gameplay.Player player);
        public override void Apply<T>(T data) => this.Apply(data as Gameplay.Player);
        public override void Revert<T>(T data) => this.Revert(data as Gameplay.Player);
    }
}
