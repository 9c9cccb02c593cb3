namespace BRINOLIO.Gameplay
{
    /// <summary>
    /// Marks the manual event sent when a battle starts.
    /// </summary>
    public interface IBattleStartEvent
    {
    }
}
