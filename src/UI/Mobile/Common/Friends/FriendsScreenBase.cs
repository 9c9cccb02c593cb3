/*
 * Empty base class for the friends screen. It adds nothing to CommonContainer.
 */
namespace BRINOLIO.UI.Mobile.Common.Friends
{
    public class FriendsScreenBase : CommonContainer
    {
        public FriendsScreenBase() : base() { }
    }
}
