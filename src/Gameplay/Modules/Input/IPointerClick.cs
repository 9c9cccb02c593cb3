namespace BRINOLIO.Gameplay.Modules.Input
{
    /// <summary>
    /// A scene object that takes the battle input's pointer click.
    /// </summary>
    public interface IPointerClick
    {
        void OnPointerClick();
    }
}
