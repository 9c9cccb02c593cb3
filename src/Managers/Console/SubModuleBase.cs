using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRINOLIO.UI.EditorTools.Console;

namespace BRINOLIO.Managers.Console
{
	/// <summary>
	/// Base of the console's command groups. A group's commands are its public methods marked
	/// [Executable]; the console finds the group by its [Alias] or its class name and writes to the
	/// console screen given in OnStart.
	/// </summary>
	public abstract class SubModuleBase
	{
		protected ConsoleScreen screen;

		/// <summary>
		/// Called when the console screen opens, before any command of the group runs.
		/// </summary>
		public virtual void OnStart(ConsoleScreen screen)
		{
			this.screen = screen;
		}

		/// <summary>
		/// Hands a started group the console screen opened again after the window system cleaned
		/// the old one away, without starting it a second time.
		/// </summary>
		internal void SetScreen(ConsoleScreen screen)
		{
			this.screen = screen;
		}

		/// <summary>
		/// Called once every group has been started.
		/// </summary>
		public virtual void OnStartLate()
		{
		}

		/// <summary>
		/// True when the words after the group's name are to be replaced by another line, which
		/// OnCommandRewrite gives.
		/// </summary>
		public virtual bool HasCommandRewrite(string[] args)
		{
			return false;
		}

		public virtual string OnCommandRewrite(string[] args)
		{
			return string.Empty;
		}

		/// <summary>
		/// True when the group handles the whole typed line itself (a bare word of its own), which
		/// OnCommandGlobalRewrite then runs; args is never empty.
		/// </summary>
		public virtual bool HasCommandGlobalRewrite(string[] args)
		{
			return false;
		}

		public virtual void OnCommandGlobalRewrite(string[] args)
		{
		}

		/// <summary>
		/// The group whose instance runs the method; a group that gathers other groups' commands
		/// returns the one that declares it.
		/// </summary>
		public virtual SubModuleBase GetModuleForMethod(MethodInfo methodInfo)
		{
			return this;
		}

		/// <summary>
		/// The group's commands: its public instance methods marked [Executable], overloads
		/// included.
		/// </summary>
		public virtual List<MethodInfo> GetMethods()
		{
			return this.GetType()
				.GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(x => x.IsDefined(typeof(ExecutableAttribute), true))
				.ToList();
		}

		[Executable, Help("Prints the commands of this group")]
		public string Help()
		{
			var name = ConsoleManager.GetModuleName(this.GetType());
			foreach (var method in this.GetMethods())
			{
				this.screen.AddLine(ConsoleManager.GetMethodHelp(name, method), false);
			}

			return string.Empty;
		}
	}
}
