/*
 * Pairs a networkId with an account string in one ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileSocialsAddItemTO : ModelTO
    {
        public int networkId;
        public string account;
    }
}
