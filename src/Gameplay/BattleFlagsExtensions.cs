/*
 * Reports whether a flags value shares at least one set bit with the mask, not all of them.
 */
namespace BRINOLIO.Gameplay
{
    public static class BattleFlagsExtensions
    {
        public static bool ContainsMask(this BattleFlags value, BattleFlags check)
        {
            return (value & check) != 0;
        }
    }
}
