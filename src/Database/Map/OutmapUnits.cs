/*
 * Serializable list of timed unit moves, each with a time, from and to indices and a count, plus a
 * repeat duration and a source index.
 */
namespace BRINOLIO.Database.Map {
    [System.Serializable]
    public class OutmapUnits {
        [System.Serializable]
        public class MoveAction {
            public float time;
            public int from;
            public int to;
            public int count;
        }
        
        public MoveAction[] moveActions;
        
        public float timerRepeatDuration = -1f;
        public int sourcePointsIndexFrom = -1; // ignored if == -1
    }
}
