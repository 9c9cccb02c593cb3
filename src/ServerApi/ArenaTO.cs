/*
 * Arena state: a leaderboard, an integer conditions value and a finish timestamp.
 */
namespace BRINOLIO.ServerApi
{
    public class ArenaTO : ModelTO
    {
        public BoardTO board;
        public int conditions;
        public long finishTs;
    }
}
