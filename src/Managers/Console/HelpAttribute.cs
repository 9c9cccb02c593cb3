namespace BRINOLIO.Managers.Console
{
	/// <summary>
	/// Specified the message which will be shown for command if called 'help.'.
	/// Good idea to add the command syntax help as a comment.
	///
	/// Usage: use with 'ExecutableAttribute'.
	/// </summary>
	public class HelpAttribute : System.Attribute
	{
		public string comment;

		public HelpAttribute(string comment)
		{
			// Stored as given; no formatting or check is applied.
			this.comment = comment;
		}
	}
}
