namespace BRINOLIO.Managers.SocialPlatforms
{
    /// <summary>
    /// The social side of a platform; ProfileFriends is named by the console groups' alias of a
    /// profile's friends, which no code reads.
    /// </summary>
    public class PlatformSocial
    {
        public class ProfileFriends
        {
        }
    }
}
