/*
 * Carries an avatarBorderIndex in one integer field.
 */
namespace BRINOLIO.ServerApi
{
    public class SaveAvatarBorderResponseTO : ModelTO
    {
        public int avatarBorderIndex;
    }
}
