namespace BRINOLIO.Managers.Console
{
	/// <summary>
	/// Specifies grop of required rights to execute this method.
	///
	/// Usage: use with 'ExecutableAttribute'.
	/// </summary>
	public class AccessLevelAttribute : System.Attribute
	{
		/// <summary>
		/// Rights group a caller needs before the marked executable method can run.
		/// </summary>
		public AccessGroup group;

		public AccessLevelAttribute(AccessGroup group)
		{
			this.group = group;
		}
	}
}
