/*
 * Describes a tournament as header fields plus a tree of Items starting at root. Each Item links
 * to two child Items, l and r, and holds two PlayerInfo entries, pl and pr. It also records a
 * matchId and a byte-backed Status, in which Player1Won is 2 and Player2Won is 3.
 */
namespace BRINOLIO.ServerApi
{
    public class TournamentTO : ModelTO
    {
        public string conditions;
        public long startTs;
        public int members;
        public int currentMembers;
        public bool takePart;
        public Item root;

        public class Item
        {
            public TournamentTO.Item l;
            public TournamentTO.Item r;
            public TournamentTO.PlayerInfo pl;
            public TournamentTO.PlayerInfo pr;
            public long matchId;
            public Status status;
        }

        public class PlayerInfo
        {
            public long id;
            public string name;
        }

        public enum Status : byte
        {
            None = 0,
            Started = 1,
            Player1Won = 2,
            Player2Won = 3,
            Failed = 4
        }
    }
}
