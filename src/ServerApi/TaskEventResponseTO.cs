/*
 * Holds a complete flag and a gold amount.
 */
namespace BRINOLIO.ServerApi
{
    public class TaskEventResponseTO : ModelTO
    {
        public bool complete;
        public int gold;
    }
}
