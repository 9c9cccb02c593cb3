/*
 * Carries one avatarIndex, the same field its response type holds.
 */
namespace BRINOLIO.ServerApi
{
    public class SaveAvatarTO : ModelTO
    {
        public int avatarIndex;
    }
}
