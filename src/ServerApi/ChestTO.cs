/*
 * Chest data: the drop from an opened chest, and the state of the free, win-based and slot chests.
 */
namespace BRINOLIO.ServerApi
{
	public class ChestDropResponseTO : ModelTO
	{
	    /// <summary>
	    /// One card entry in a drop: a hero id, a skill id and how many cards.
	    /// </summary>
	    public class CardTO : ModelTO
	    {
            public int heroId;

            public int skillId;

            public int count;
        }

		public int gold;

        public int gems;

        public CardTO souls;

        public CardTO[] cards;
	}

    public class ChestsTO : ModelTO
    {
        public class BaseTO : ModelTO
        {
            public int id;
            public bool ready;
            public int clientId;
        }

        public class FreeTO : BaseTO
		{
			public int count;
			public int countMax;
			public int sec;
			public int secMax;
		}

		public class WinsTO : BaseTO
		{
			public int count;
			public int countMax;
			public int sec;
			public int secMax;
		}

        /// <summary>
        /// A chest held in a slot, with its slot id, timer seconds and whether it has been started.
        /// </summary>
        public class SlotTO : BaseTO
        {
			public int slotId;
            public int sec;
            public int secMax;
			public bool started;
        }

        public FreeTO free;
		public WinsTO wins;
        public SlotTO[] slots;
	    public ChestDropResponseTO[] drops;
	}
}
