/*
 * Declares no fields and serves only as a ModelTO type.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileSocialsResponseTO : ModelTO
    {
    }
}
