/*
 * A UI element that shows an avatar and its border, both set by id.
 */
namespace BRINOLIO.UI.Components {
    public interface IUserAvatar {

        void SetAvatar(int avatarId, int avatarBorderId);

    } // IUserAvatar

}
