namespace BRINOLIO.Gameplay.Modules.Input
{
    /// <summary>
    /// A scene object that takes the battle input's pointer reset.
    /// </summary>
    public interface IPointerReset
    {
        void OnPointerReset();
    }
}
