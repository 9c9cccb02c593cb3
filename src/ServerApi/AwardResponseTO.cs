/*
 * Reply carrying gold and gem amounts for an award.
 */
namespace BRINOLIO.ServerApi
{
    public class AwardResponseTO : ModelTO
    {
        public int gold;
        public int gems;
    }
}
