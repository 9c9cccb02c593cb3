namespace BRINOLIO.Gameplay.Scene.Animations
{
    /// <summary>
    /// A view told by its animator (through EventCompleted) that an animation state was entered.
    /// </summary>
    public interface IEventCompleted
    {
        void OnActionCompletedEvent();
    }
}
