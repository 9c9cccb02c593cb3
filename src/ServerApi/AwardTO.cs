/*
 * Request naming one award by its id.
 */
namespace BRINOLIO.ServerApi
{
    public class AwardTO : ModelTO
    {
        public int awardId;
    }
}
