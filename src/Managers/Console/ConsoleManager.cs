using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using BRINOLIO.Managers.Console.Modules;
using BRINOLIO.UI.EditorTools.Console;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Managers.Console
{
	/// <summary>
	/// Developer console. The back quote key opens and closes the console screen, up and down walk
	/// its history. A typed line is split into words ("quoted words" stay one): the first names a
	/// command group (its [Alias] or class name), the second one of the group's [Executable] methods,
	/// the rest are the method's arguments, converted to its parameter types (numbers, true/false,
	/// enum names, text). A group or method marked [AccessLevel(AccessGroup.Admin)] runs only for a
	/// profile the server flagged Admin. The result, or why the line did not run, is written to the
	/// screen. "help" lists the groups, "group help" a group's commands, "bind key line" saves a
	/// line that "bp key" plays back.
	/// </summary>
	public class ConsoleManager : BaseManager<ConsoleManager>
	{
		public const KeyCode KEY = KeyCode.BackQuote;

		/// <summary>
		/// The namespaces whose groups are the console's commands. Groups of other namespaces (the
		/// tests) are reached through a group that gathers them.
		/// </summary>
		private static readonly string[] NAMESPACES = new string[] {
			"BRINOLIO.Managers.Console.SubModules",
			"BRINOLIO.Managers.Console.SubModules.Battle",
		};

		/// <summary>
		/// One instance of each group, shared by every lookup, so a group keeps its state.
		/// </summary>
		private static readonly Dictionary<Type, SubModuleBase> instances = new Dictionary<Type, SubModuleBase>();

		/// <summary>
		/// The groups whose OnStart has run; a group is started once, on the first screen.
		/// </summary>
		private static readonly HashSet<SubModuleBase> started = new HashSet<SubModuleBase>();

		public Bind bind = new Bind();

		private Dictionary<string, SubModuleBase> modules;
		private ConsoleScreen screen;
		private bool isShown;
		private BRINOLIO.Gameplay.Battle battle;

		public override IEnumerator Initialize(Action callback)
		{
			this.modules = new Dictionary<string, SubModuleBase>();
			for (int i = 0; i < ConsoleManager.NAMESPACES.Length; ++i)
			{
				foreach (var kv in ConsoleManager.GetModules(ConsoleManager.NAMESPACES[i]))
				{
					this.modules[kv.Key] = kv.Value;
				}
			}

			return base.Initialize(callback);
		}

		/// <summary>
		/// Keeps the battle that has just been built, the one battle commands act on.
		/// </summary>
		public static void RegisterBattle(BRINOLIO.Gameplay.Battle battle)
		{
			instance.battle = battle;
		}

		/// <summary>
		/// The groups declared in the namespace, keyed by their lower-case alias or class name.
		/// </summary>
		public static Dictionary<string, SubModuleBase> GetModules(string nsFilter)
		{
			var result = new Dictionary<string, SubModuleBase>();
			var types = typeof(SubModuleBase).Assembly.GetTypes();
			for (int i = 0; i < types.Length; ++i)
			{
				var type = types[i];
				if (type.Namespace != nsFilter) continue;
				if (type.IsAbstract == true || typeof(SubModuleBase).IsAssignableFrom(type) == false) continue;
				if (type.GetConstructor(Type.EmptyTypes) == null) continue;

				result[ConsoleManager.GetModuleName(type)] = ConsoleManager.GetInstance(type);
			}

			return result;
		}

		public static List<MethodInfo> GetModuleMethods(SubModuleBase module)
		{
			return module.GetMethods();
		}

		/// <summary>
		/// A group made after the screen has opened is started at once.
		/// </summary>
		private static SubModuleBase GetInstance(Type type)
		{
			SubModuleBase module;
			if (ConsoleManager.instances.TryGetValue(type, out module) == false)
			{
				module = (SubModuleBase)Activator.CreateInstance(type);
				ConsoleManager.instances.Add(type, module);

				var manager = instance;
				if (manager.screen != null)
				{
					manager.StartModule(module);
					module.OnStartLate();
				}
			}

			return module;
		}

		public static string GetModuleName(Type type)
		{
			var alias = type.GetCustomAttributes(typeof(AliasAttribute), false).FirstOrDefault() as AliasAttribute;
			return (alias != null ? alias.name : type.Name).ToLower();
		}

		/// <summary>
		/// One usage line: "group command &lt;argument:type&gt; [optional:type=default] - help".
		/// </summary>
		public static string GetMethodHelp(string moduleName, MethodInfo method)
		{
			var text = new StringBuilder();
			text.Append(moduleName).Append(' ').Append(ConsoleManager.GetMethodName(method));
			foreach (var parameter in method.GetParameters())
			{
				if (parameter.IsOptional == true)
				{
					text.AppendFormat(" [{0}:{1}={2}]", parameter.Name, parameter.ParameterType.Name, parameter.DefaultValue);
				}
				else
				{
					text.AppendFormat(" <{0}:{1}>", parameter.Name, parameter.ParameterType.Name);
				}
			}

			var help = method.GetCustomAttributes(typeof(HelpAttribute), true).FirstOrDefault() as HelpAttribute;
			if (help != null) text.Append(" - ").Append(help.comment);

			return text.ToString();
		}

		private static string GetMethodName(MethodInfo method)
		{
			var alias = method.GetCustomAttributes(typeof(AliasAttribute), true).FirstOrDefault() as AliasAttribute;
			return (alias != null ? alias.name : method.Name).ToLower();
		}

		/// <summary>
		/// Opens the console screen the first time it is needed, and again when the window system
		/// has cleaned it away; the screen opens with the console closed.
		/// </summary>
		private ConsoleScreen GetScreen()
		{
			if (this.screen == null)
			{
				this.screen = WindowSystem.Show<ConsoleScreen>();
				this.isShown = false;
				if (this.screen == null) return null;

				this.screen.Register(this.OnCommand, this.OnCommandCheck);

				var modules = ConsoleManager.instances.Values.ToList();
				var starting = modules.Where(x => ConsoleManager.started.Contains(x) == false).ToList();
				foreach (var module in modules)
				{
					this.StartModule(module);
				}

				foreach (var module in starting)
				{
					module.OnStartLate();
				}

				this.screen.HideConsole();
			}

			return this.screen;
		}

		/// <summary>
		/// Starts a group on the current screen, or hands an already started one the new screen.
		/// </summary>
		private void StartModule(SubModuleBase module)
		{
			if (ConsoleManager.started.Add(module) == true)
			{
				module.OnStart(this.screen);
			}
			else
			{
				module.SetScreen(this.screen);
			}
		}

		private void Update()
		{
			// The groups are known from the first start phase on; before that there is nothing to
			// open.
			if (this.modules == null) return;

			if (UnityEngine.Input.GetKeyDown(ConsoleManager.KEY) == true)
			{
				this.Toggle();
			}
			else if (this.isShown == true && this.screen != null)
			{
				if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow) == true)
				{
					this.screen.MovePrev();
					this.screen.MoveCaretToEnd();
				}
				else if (UnityEngine.Input.GetKeyDown(KeyCode.DownArrow) == true)
				{
					this.screen.MoveNext();
					this.screen.MoveCaretToEnd();
				}
			}
		}

		/// <summary>
		/// Opens the console, with the input focused, or closes it.
		/// </summary>
		public void Toggle()
		{
			var screen = this.GetScreen();
			if (screen == null) return;

			if (this.isShown == true)
			{
				screen.HideConsole();
				this.isShown = false;
			}
			else
			{
				screen.ShowConsole();
				screen.Focus();
				this.isShown = true;
			}
		}

		/// <summary>
		/// A line is run unless it is blank or only the console key's character.
		/// </summary>
		private bool OnCommandCheck(string text)
		{
			var line = text.Trim();
			return line.Length > 0 && line != "`";
		}

		/// <summary>
		/// Writes why a line did not run, in red.
		/// </summary>
		public void AddCommandNotFound(string text)
		{
			var screen = this.GetScreen();
			if (screen != null) screen.AddLine(string.Format("<color=red>{0}</color>", text), false);
		}

		private void AddOutput(string text)
		{
			var screen = this.GetScreen();
			if (screen != null) screen.AddLine(text, false);
		}

		/// <summary>
		/// Runs one console line: typed on the screen, sent by the server, or run by another
		/// command.
		/// </summary>
		public void OnCommand(string line)
		{
			this.GetScreen();

			var args = ConsoleManager.Split(line);
			if (args.Length == 0) return;

			try
			{
				this.Run(args);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				this.AddCommandNotFound(string.Format("{0}: {1}", line, e.Message));
			}
		}

		private void Run(string[] args)
		{
			foreach (var module in this.modules.Values)
			{
				if (module.HasCommandGlobalRewrite(args) == true)
				{
					if (this.CheckAccess(module, module, null, args[0]) == false) return;

					module.OnCommandGlobalRewrite(args);
					return;
				}
			}

			var first = args[0].ToLower();
			if (first == "help" && args.Length == 1)
			{
				this.PrintModules();
				return;
			}

			if (first == "bind")
			{
				this.OnBind(args);
				return;
			}

			var group = this.FindModule(first);
			if (group == null)
			{
				this.AddCommandNotFound(string.Format("Command not found: {0}. Type help for the list of commands.", args[0]));
				return;
			}

			var rest = args.Skip(1).ToArray();
			if (group.HasCommandRewrite(rest) == true)
			{
				var rewritten = group.OnCommandRewrite(rest);
				if (string.IsNullOrEmpty(rewritten) == false) this.OnCommand(rewritten);
				return;
			}

			if (rest.Length == 0)
			{
				rest = new string[] { "help" };
			}

			var methodName = rest[0].ToLower();
			var words = rest.Skip(1).ToArray();
			var candidates = group.GetMethods().Where(x => ConsoleManager.GetMethodName(x) == methodName).ToList();
			if (candidates.Count == 0)
			{
				this.AddCommandNotFound(string.Format("Command not found: {0} {1}. Type \"{0} help\" for its commands.", args[0], rest[0]));
				return;
			}

			MethodInfo method = null;
			object[] values = null;
			for (int pass = 0; pass < 3 && method == null; ++pass)
			{
				foreach (var candidate in candidates)
				{
					if (ConsoleManager.TryGetArguments(candidate, words, pass, out values) == true)
					{
						method = candidate;
						break;
					}
				}
			}

			var name = ConsoleManager.GetModuleName(group.GetType());
			if (method == null)
			{
				this.AddCommandNotFound(string.Format("Wrong arguments for {0} {1}. Usage:", args[0], rest[0]));
				foreach (var candidate in candidates)
				{
					this.AddCommandNotFound(ConsoleManager.GetMethodHelp(name, candidate));
				}

				return;
			}

			var target = group.GetModuleForMethod(method);
			if (this.CheckAccess(group, target, method, string.Format("{0} {1}", args[0], rest[0])) == false) return;

			object result;
			try
			{
				result = method.Invoke(target, values);
			}
			catch (TargetInvocationException e)
			{
				var inner = e.InnerException ?? e;
				Debug.LogException(inner);
				this.AddCommandNotFound(string.Format("{0} {1} failed: {2}", args[0], rest[0], inner.Message));
				return;
			}

			if (result != null)
			{
				var text = result.ToString();
				if (string.IsNullOrEmpty(text) == false) this.AddOutput(text);
			}
		}

		private SubModuleBase FindModule(string name)
		{
			SubModuleBase module;
			if (this.modules.TryGetValue(name, out module) == true) return module;

			return this.modules.Values.FirstOrDefault(x => x.GetType().Name.ToLower() == name);
		}

		/// <summary>
		/// The strictest group named on the command's group, on the group that runs it, or on the
		/// method; with no [AccessLevel] anywhere the command is open to all.
		/// </summary>
		private bool CheckAccess(SubModuleBase group, SubModuleBase target, MethodInfo method, string command)
		{
			var required = AccessGroup.All;
			var attributes = new List<object>();
			attributes.AddRange(group.GetType().GetCustomAttributes(typeof(AccessLevelAttribute), true));
			attributes.AddRange(target.GetType().GetCustomAttributes(typeof(AccessLevelAttribute), true));
			if (method != null) attributes.AddRange(method.GetCustomAttributes(typeof(AccessLevelAttribute), true));
			foreach (AccessLevelAttribute attribute in attributes)
			{
				if (attribute.group > required) required = attribute.group;
			}

			if (required == AccessGroup.Admin && ConsoleManager.IsAdmin() == false)
			{
				this.AddCommandNotFound(string.Format("Access denied: {0} needs the {1} group", command, required));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Admin rights come only from the Admin flag of the local profile the server sent.
		/// </summary>
		private static bool IsAdmin()
		{
			var platform = SocialUtils.GetActive();
			if (platform == null) return false;

			var profiles = platform.GetLocalProfiles();
			if (profiles == null || profiles.Count == 0 || profiles[0] == null) return false;

			return profiles[0].HasFlag(BRINOLIO.User.UserFlags.Admin);
		}

		private void PrintModules()
		{
			this.AddOutput("Command groups (type \"<group> help\" for the commands of one):");
			foreach (var kv in this.modules)
			{
				var admin = kv.Value.GetType().GetCustomAttributes(typeof(AccessLevelAttribute), true).Cast<AccessLevelAttribute>().Any(x => x.group == AccessGroup.Admin);
				this.AddOutput(string.Format("{0} ({1}){2}", kv.Key, kv.Value.GetType().Name, admin == true ? " [Admin]" : string.Empty));
			}

			this.AddOutput("bind <key> <line> - Saves a line to play back with \"bp <key>\"");
		}

		private void OnBind(string[] args)
		{
			if (args.Length < 3)
			{
				this.AddCommandNotFound("Usage: bind <key> <line>");
				return;
			}

			var line = string.Join(" ", args.Skip(2).Select(x => x.Contains(" ") == true ? "\"" + x + "\"" : x).ToArray());
			this.bind.Add(args[1], line);
			this.AddOutput(string.Format("Bound {0}: {1}", args[1], line));
		}

		/// <summary>
		/// Splits a line into words at white space; a "quoted text" is one word without its quotes.
		/// </summary>
		private static string[] Split(string line)
		{
			var result = new List<string>();
			if (line == null) return result.ToArray();

			var word = new StringBuilder();
			var quoted = false;
			var hasWord = false;
			foreach (var c in line)
			{
				if (c == '"')
				{
					quoted = !quoted;
					hasWord = true;
				}
				else if (char.IsWhiteSpace(c) == true && quoted == false)
				{
					if (hasWord == true) result.Add(word.ToString());
					word.Length = 0;
					hasWord = false;
				}
				else
				{
					word.Append(c);
					hasWord = true;
				}
			}

			if (hasWord == true) result.Add(word.ToString());

			return result.ToArray();
		}

		/// <summary>
		/// Pass 0 takes a method whose parameters the words fill exactly, pass 1 one whose missing
		/// last parameters have defaults, pass 2 one whose last parameter is text and takes the
		/// words left over.
		/// </summary>
		private static bool TryGetArguments(MethodInfo method, string[] words, int pass, out object[] values)
		{
			values = null;
			var parameters = method.GetParameters();

			if (pass == 0)
			{
				if (words.Length != parameters.Length) return false;
			}
			else if (pass == 1)
			{
				if (words.Length > parameters.Length || words.Length < parameters.Count(x => x.IsOptional == false)) return false;
			}
			else
			{
				if (parameters.Length == 0 || words.Length <= parameters.Length || parameters[parameters.Length - 1].ParameterType != typeof(string)) return false;

				var joined = string.Join(" ", words.Skip(parameters.Length - 1).ToArray());
				words = words.Take(parameters.Length - 1).Concat(new string[] { joined }).ToArray();
			}

			var result = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; ++i)
			{
				var type = parameters[i].ParameterType;
				if (i < words.Length)
				{
					if (ConsoleManager.TryParse(words[i], type, out result[i]) == false) return false;
				}
				else
				{
					var value = parameters[i].DefaultValue;
					if (value != null && type.IsEnum == true && value.GetType() != type) value = Enum.ToObject(type, value);
					result[i] = value;
				}
			}

			values = result;
			return true;
		}

		private static bool TryParse(string word, Type type, out object value)
		{
			value = null;

			if (type == typeof(string))
			{
				value = word;
				return true;
			}

			if (type == typeof(bool))
			{
				switch (word.ToLower())
				{
					case "true": case "1": case "on": value = true; return true;
					case "false": case "0": case "off": value = false; return true;
				}

				return false;
			}

			if (type.IsEnum == true)
			{
				return Enum.TryParse(type, word, true, out value);
			}

			if (type.IsPrimitive == true || type == typeof(decimal))
			{
				try
				{
					value = Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
					return true;
				}
				catch (FormatException)
				{
					return false;
				}
				catch (OverflowException)
				{
					return false;
				}
			}

			return false;
		}
	}
}
