namespace BRINOLIO.Managers.Console
{
	/// <summary>
	/// Apply that for methods that could be executed in console.
	/// </summary>
	public class ExecutableAttribute : System.Attribute
	{
	}
}
