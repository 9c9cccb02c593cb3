namespace BRINOLIO.Managers.Console
{
	/// <summary>
	/// Rights group a console command needs. All is open to everyone; Admin needs the Admin flag
	/// of the profile the server sent.
	/// </summary>
	public enum AccessGroup
	{
		All = 0,
		Admin = 1,
	}
}
