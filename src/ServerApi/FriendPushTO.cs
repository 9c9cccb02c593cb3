/*
 * Pairs an integer listType with an array of social user uid strings.
 */
namespace BRINOLIO.ServerApi
{
    public class FriendPushTO : ModelTO
    {
        public int listType;
        public string[] socialUserUids;
    }
}
