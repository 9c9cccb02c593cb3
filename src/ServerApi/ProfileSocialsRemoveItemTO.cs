/*
 * Carries only a networkId, without the account that the add type carries.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileSocialsRemoveItemTO : ModelTO
    {
        public int networkId;
    }
}
