/*
 * Declares no members beyond those of ModelTO, so it is an empty model.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileTO : ModelTO
    {
    }
}
