namespace BRINOLIO.Managers.SocialPlatforms
{
	/// <summary>
	/// Collection of user info and state fields
	/// </summary>
	public class Profile : UserProfile
	{
	}
}
