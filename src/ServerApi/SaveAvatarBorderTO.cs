/*
 * Carries one avatarBorderIndex, the same field its response type holds.
 */
namespace BRINOLIO.ServerApi
{
    public class SaveAvatarBorderTO : ModelTO
    {
        public int avatarBorderIndex;
    }
}
