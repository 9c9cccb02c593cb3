namespace BRINOLIO.Gameplay
{
    /// <summary>
    /// Marks the manual event sent when a battle ends.
    /// </summary>
    public interface IBattleEndEvent
    {
    }
}
