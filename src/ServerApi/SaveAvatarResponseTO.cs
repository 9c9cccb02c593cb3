/*
 * Carries an avatarIndex in one integer field.
 */
namespace BRINOLIO.ServerApi
{
    public class SaveAvatarResponseTO : ModelTO
    {
        public int avatarIndex;
    }
}
