namespace BRINOLIO.Gameplay.Modules.Input
{
    /// <summary>
    /// A scene object that takes the battle input's pointer double click.
    /// </summary>
    public interface IPointerDoubleClick
    {
        void OnPointerDoubleClick();
    }
}
