/*
 * Holds matches as an array of FriendListTO.FriendItem profiles.
 */
namespace BRINOLIO.ServerApi
{
    public class SearchUsersResponseTO : ModelTO
    {
        public FriendListTO.FriendItem[] profiles;
    }
}
