/*
 * Lists heroes, each with a clientId, an unlocked flag and an integer array named souls.
 */
namespace BRINOLIO.ServerApi
{
    using System.Collections.Generic;

    public class HeroResponseTO : ModelTO
    {
        public List<Hero> heroes;

        public class Hero
        {
            public int clientId;
            public bool unlocked;
            public int[] souls;
        }
    }
}
