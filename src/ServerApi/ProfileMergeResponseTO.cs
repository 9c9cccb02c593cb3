/*
 * Carries a secureLink string and a token string as two fields.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileMergeResponseTO : ModelTO
    {
        public string secureLink;
        public string token;
    }
}
