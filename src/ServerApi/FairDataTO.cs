/*
 * Describes a fair offer set: arrays of items and cards, one starter pack, and two shared
 * integers, cardStepGold and validSec. Each nested item, card and starter pack type carries its
 * own long id alongside plain integer fields.
 */
namespace BRINOLIO.ServerApi
{
    public class FairDataTO : ModelTO
    {
        public ItemTO[] items;
        public CardTO[] cards;
        public StarterPackTO starterPack;
        public int cardStepGold;
        public int validSec;

        public class CardTO : ModelTO
        {
            public long id;
            public int heroId;
            public int skillId;
            public int step;
        }

        public class ItemTO : ModelTO
        {
            public long id;
            public int clientId;
            public int gold;
            public int chestId;
            public int price;
        }

        public class StarterPackTO : ModelTO
        {
            public long id;
            public int clientId;
            public int gold;
            public int gems;
            public int cards;
            public int chestId;
            public int secs;
        }
    }
}
