namespace BRINOLIO.Managers.Console
{
	/// <summary>
	/// Specifies the alias for the field or method.
	///
	/// Usage: use with 'ExecutableAttribute'.
	/// </summary>
	public class AliasAttribute : System.Attribute
	{
		/// <summary>
		/// Alternative name under which the console can address the member.
		/// </summary>
		public string name;

		public AliasAttribute(string name)
		{
			this.name = name;
		}
	}
}
