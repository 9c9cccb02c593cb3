// The engine's part of the start: a stand-in for the Unity player, not Unity's code.
// It builds the start scene (the window system with the flow's start window, or the map editor's
// MapLoader), runs the engine stand-in's frame loop at a fixed step until Application.Quit or the
// end of input, prints the game's log lines, and hands the game a player's input read line by line
// (see Commands.cs). Game types that may not build yet are found by name.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace Player {

	public static class Program {

		public const string GAME_START = "BRINOLIO.UI.Other.MainLoader.MainLoaderScreen";
		// The flow's default window (WindowSystem.ShowDefault: after a battle, a broken match): the
		// main menu that LoginScreen routes to on this platform.
		public const string GAME_DEFAULT = "BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen";
		public const string EXAMPLE_START = "ExampleProject.UI.Other.MainLoader.MainLoaderScreen";
		public const string MAP_LOADER = "BRINOLIO.MapEditor.MapLoader";
		public const string EVENT_SYSTEM = "BRINOLIO.Gameplay.Modules.Input.AdvancedEventSystem";
		public const string JOYSTICK_INPUT = "BRINOLIO.Gameplay.Modules.Input.JoystickInputModule";
		public const string MOUSE_INPUT = "BRINOLIO.Gameplay.Modules.Input.MouseInputModule";
		/// <summary>The input settings asset the scene's JoystickInputModule refers to (a blank one when there is none).</summary>
		public const string INPUT_CONFIG = "Data/Input/InputConfig";

		static readonly object outGate = new object();
		static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		static volatile bool inputEnded;
		public static volatile bool quietLog;

		/// <summary>Writes a line of the player's own output.</summary>
		public static void Say(string text) {
			lock (outGate) {
				FlushRepeated();
				Console.Out.WriteLine(text);
			}
		}

		public static Type FindGameType(string fullName) {
			return typeof(WindowSystem).Assembly.GetType(fullName, false);
		}

		const string USAGE =
@"usage: Player [--example | --map-editor <map> <mode> <uid>] [--script <file>]
              [--frames-per-second <n> | --step <seconds>] [--after <frames>] [--fast] [--quiet-log]
              [--platform <RuntimePlatform>] [--remote]
  (no start option)  the game: the window system with the flow's start window, MainLoaderScreen
  --example          the window framework's sample flow (ExampleProject's MainLoaderScreen)
  --map-editor       the map editor: a GameObject with MapLoader; <map> is a Resources path, a map
                     folder under Data/Maps or a mapId; <mode> a Battle.Mode (e.g. Editor); <uid> the guest uid
  --script <file>    reads the commands from the file (else from standard input, which may be redirected)
  --frames-per-second <n> / --step <s>   the fixed frame step (default 30 frames a second)
  --after <n>        frames run after each command (default 5)
  --fast             frames don't wait for real time (game time runs as fast as it can)
  --quiet-log        the game's plain log lines are not printed (warnings and errors are)
  --platform <p>     the player runs as a build for that platform (a RuntimePlatform, e.g. Android): what
                     Application.platform reports (default LinuxPlayer)
  --remote           a TV remote is connected (a pad of player 0): the keyboard's arrows, Return and Escape are
                     its directions, select and back (with 'key', e.g. key DownArrow, key Return)
The working directory should hold local.xml (start.sh sees to that). Type 'help' for the commands.";

		public static int Main(string[] args) {
			string start = "game";
			string[] mapArgs = null;
			string script = null;
			float step = 1f / 30f;
			int after = 5;
			bool fast = false;
			bool remote = false;
			for (int i = 0; i < args.Length; ++i) {
				var a = args[i];
				try {
					switch (a) {
						case "--example": start = "example"; break;
						case "--map-editor": start = "map-editor"; mapArgs = new[] { args[++i], args[++i], args[++i] }; break;
						case "--script": script = args[++i]; break;
						case "--frames-per-second": case "--fps": step = 1f / float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
						case "--step": step = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
						case "--after": after = int.Parse(args[++i]); break;
						case "--fast": fast = true; break;
						case "--quiet-log": quietLog = true; break;
						case "--remote": remote = true; break;
						case "--platform": EngineLoop.buildPlatform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true); break;
						case "-h": case "--help": Say(USAGE); return 0;
						default: Console.Error.WriteLine("unknown argument: " + a); Console.Error.WriteLine(USAGE); return 1;
					}
				} catch (ArgumentException) {
					Console.Error.WriteLine(string.Format("{0} is not a platform: one of {1}", args[i], string.Join(", ", Enum.GetNames(typeof(RuntimePlatform)))));
					return 1;
				} catch (Exception) {
					Console.Error.WriteLine("argument " + a + " needs a value");
					Console.Error.WriteLine(USAGE);
					return 1;
				}
			}
			if (step <= 0f || float.IsNaN(step) || float.IsInfinity(step)) {
				Console.Error.WriteLine("the step must be a positive number of seconds");
				return 1;
			}

			// The game's log goes to standard output, prefixed, as it comes (from any thread).
			EngineLoop.logToConsole = false;
			Application.logMessageReceivedThreaded += (message, stackTrace, type) => PrintLog(message, stackTrace, type);
			EngineLoop.paced = fast == false;

			Say(string.Format("[player] working directory {0}; local.xml {1}; platform {2}", Directory.GetCurrentDirectory(),
				File.Exists(Path.Combine(Directory.GetCurrentDirectory(), "local.xml")) ? "found" : "NOT found (the game uses its own default host)", Application.platform));

			bool started;
			switch (start) {
				case "example": started = StartFlow(EXAMPLE_START, "the window framework's sample flow"); break;
				case "map-editor": started = AddEventSystem() && StartMapEditor(mapArgs[0], mapArgs[1], mapArgs[2]); break;
				default: started = AddEventSystem() && StartFlow(GAME_START, "the game's flow"); break;
			}
			if (started == false) return 2;
			if (remote == true) {
				Rewired.Remote.Connect();
				Say("[player] a TV remote is connected: arrows, Return and Escape are its directions, select and back");
			}

			StartReader(script);
			var commands = new Commands(step);
			Say(string.Format("[player] running at {0:0.###} s a frame{1}; type 'help' for the commands", step, fast ? " (fast)" : string.Empty));

			int framesLeft = 1;
			EngineLoop.Run(step, () => {
				try {
					commands.RunPending();
				} catch (Exception e) {
					// A click's handler that throws is logged and the next frame runs, as Unity's event system does.
					Debug.LogException(e);
				}
				if (framesLeft > 0 && commands.WaitIsOver() == true) framesLeft = 0;
				if (framesLeft > 0) { --framesLeft; return true; }
				if (lines.TryDequeue(out var line)) {
					if (commands.echo == true) Say("> " + line);
					int frames;
					try {
						frames = commands.Execute(line, after);
					} catch (Exception e) {
						// What the game's callbacks throw is logged, as the engine's event system would.
						Debug.LogException(e);
						frames = after;
					}
					if (frames < 0) return false;
					framesLeft = frames;
					return true;
				}
				return inputEnded == false;
			});
			Say(EngineLoop.quitRequested ? "[player] Application.Quit: the player stops" : "[player] end of input: the player stops");
			PlayerPrefs.Save();
			return 0;
		}

		/// <summary>Reads the commands from the script file or standard input on a thread of its own; the end of it ends the run.</summary>
		static void StartReader(string script) {
			TextReader reader;
			if (script != null) {
				reader = new StreamReader(script);
			} else {
				reader = Console.In;
			}
			Commands.echoDefault = script != null || Console.IsInputRedirected;
			var thread = new Thread(() => {
				try {
					string line;
					while ((line = reader.ReadLine()) != null) lines.Enqueue(line);
				} catch (Exception e) {
					Say("[player] input: " + e.Message);
				}
				inputEnded = true;
			});
			thread.IsBackground = true;
			thread.Name = "player input";
			thread.Start();
		}

		// Lines repeated within the last few printed ones (a fault raised every frame) are counted, not printed again.
		static readonly System.Collections.Generic.List<string> recent = new System.Collections.Generic.List<string>();
		static int repeated;

		static void PrintLog(string message, string stackTrace, LogType type) {
			string prefix;
			switch (type) {
				case LogType.Log: if (quietLog) return; prefix = "  log| "; break;
				case LogType.Warning: prefix = " warn| "; break;
				case LogType.Exception: prefix = "  exc| "; break;
				default: prefix = "error| "; break;
			}
			// A long message (a stack trace written into the log) keeps its first lines.
			var lines = (message ?? string.Empty).TrimEnd('\n').Split('\n');
			var text = prefix + string.Join("\n" + prefix, lines.Take(10)) + (lines.Length > 10 ? string.Format("\n{0}... ({1} more lines)", prefix, lines.Length - 10) : string.Empty);
			lock (outGate) {
				if (recent.Contains(text)) {
					++repeated;
					return;
				}
				recent.Add(text);
				if (recent.Count > 6) recent.RemoveAt(0);
				FlushRepeated();
				Console.Out.WriteLine(text);
				if (type == LogType.Exception && string.IsNullOrEmpty(stackTrace) == false) {
					var trace = stackTrace.Split('\n').Where(x => x.Trim().Length > 0).Take(12);
					foreach (var t in trace) Console.Out.WriteLine("  exc|    " + t.Trim());
				}
			}
		}

		static void FlushRepeated() {
			if (repeated == 0) return;
			Console.Out.WriteLine(string.Format("  ...| {0} repeats of the messages above, not printed again", repeated));
			repeated = 0;
		}

		/// <summary>
		/// The scene's event system: the game's AdvancedEventSystem with its input modules on one
		/// GameObject (JoystickInputModule finds MouseInputModule beside it; both set their static
		/// instance in Awake, which Input.Manager's first start phase uses), the joystick module's
		/// InputConfig set as the scene would.
		/// </summary>
		public static bool AddEventSystem() {
			var eventSystem = FindGameType(EVENT_SYSTEM);
			var joystick = FindGameType(JOYSTICK_INPUT);
			var mouse = FindGameType(MOUSE_INPUT);
			if (eventSystem == null || joystick == null || mouse == null) {
				Say(string.Format("[player] CANNOT START: the game's event system or input modules are missing from Game.dll ({0}{1}{2})",
					eventSystem == null ? EVENT_SYSTEM + NotBuiltReason(EVENT_SYSTEM) + " " : string.Empty,
					joystick == null ? JOYSTICK_INPUT + NotBuiltReason(JOYSTICK_INPUT) + " " : string.Empty,
					mouse == null ? MOUSE_INPUT + NotBuiltReason(MOUSE_INPUT) : string.Empty));
				return false;
			}
			var go = new GameObject("EventSystem");
			go.SetActive(false);
			go.AddComponent(eventSystem);
			go.AddComponent(mouse);
			var module = go.AddComponent(joystick);
			var configField = joystick.GetField("inputConfig");
			if (configField != null) {
				var config = Resources.Load(INPUT_CONFIG, configField.FieldType);
				if (config == null) {
					config = ScriptableObject.CreateInstance(configField.FieldType);
					config.name = "InputConfig (blank)";
					Say(string.Format("[player] no {0} in Resources: the event system's input config is blank", INPUT_CONFIG));
				}
				configField.SetValue(module, config);
			}
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.SetActive(true);
			return true;
		}

		/// <summary>The start scene of a flow: the window system with the start window given by name, shown.</summary>
		public static bool StartFlow(string startName, string what) {
			var type = FindGameType(startName);
			if (type == null || typeof(WindowBase).IsAssignableFrom(type) == false) {
				Say(string.Format("[player] CANNOT START {0}: {1} is missing from Game.dll (it doesn't build yet{2})", what, startName, NotBuiltReason(startName)));
				return false;
			}
			Say(string.Format("[player] start scene: {0}the window system, start window {1}", GameObject.Find("EventSystem") != null ? "the event system, " : string.Empty, type.FullName));
			WindowSystem.GetInstance();
			WindowSystemFlow.SetStart(type);
			if (startName == GAME_START) WindowSystemFlow.SetDefaults(FindGameType(GAME_DEFAULT));
			try {
				WindowSystemFlow.ShowStart();
			} catch (Exception e) {
				Debug.LogException(e);
			}
			return true;
		}

		/// <summary>The map editor's start scene: a GameObject with MapLoader, its map, mode and uid set.</summary>
		static bool StartMapEditor(string mapArg, string modeArg, string uid) {
			var type = FindGameType(MAP_LOADER);
			if (type == null) {
				Say(string.Format("[player] CANNOT START the map editor: {0} is missing from Game.dll (it doesn't build yet{1})", MAP_LOADER, NotBuiltReason(MAP_LOADER)));
				return false;
			}
			var mapField = type.GetField("map");
			var modeField = type.GetField("mode");
			var uidField = type.GetField("uid");
			var map = FindMap(mapField.FieldType, mapArg);
			if (map == null) {
				Say(string.Format("[player] CANNOT START the map editor: no map '{0}' (a Resources path, a folder under Data/Maps or a mapId)", mapArg));
				return false;
			}
			object mode;
			try {
				mode = Enum.Parse(modeField.FieldType, modeArg, true);
			} catch (Exception) {
				Say(string.Format("[player] CANNOT START the map editor: '{0}' is not a mode ({1})", modeArg, string.Join(", ", Enum.GetNames(modeField.FieldType))));
				return false;
			}
			Say(string.Format("[player] start scene: the event system, the window system and a GameObject with MapLoader (map {0} '{1}', mode {2}, uid {3})", mapArg, map.name, mode, uid));
			WindowSystem.GetInstance();
			var go = new GameObject("MapLoader");
			go.SetActive(false);
			var loader = go.AddComponent(type);
			mapField.SetValue(loader, map);
			modeField.SetValue(loader, mode);
			uidField.SetValue(loader, uid);
			go.SetActive(true);
			return true;
		}

		static UnityEngine.Object FindMap(Type mapType, string arg) {
			var map = Resources.Load(arg, mapType);
			if (map == null) map = Resources.Load("Data/Maps/" + arg + "/Map", mapType);
			if (map == null && int.TryParse(arg, out var id)) {
				var idField = mapType.GetField("mapId");
				foreach (var m in Resources.LoadAll("Data/Maps", mapType)) {
					if (idField != null && Convert.ToInt32(idField.GetValue(m)) == id) return m;
				}
			}
			return map;
		}

		/// <summary>The reason src/NotYetBuilt.props gives for the class's file, when that file is found upwards.</summary>
		static string NotBuiltReason(string fullName) {
			try {
				var dir = new DirectoryInfo(AppContext.BaseDirectory);
				while (dir != null && File.Exists(Path.Combine(dir.FullName, "src", "NotYetBuilt.props")) == false) dir = dir.Parent;
				if (dir == null) return string.Empty;
				var name = fullName.Substring(fullName.LastIndexOf('.') + 1) + ".cs";
				var line = File.ReadLines(Path.Combine(dir.FullName, "src", "NotYetBuilt.props")).FirstOrDefault(x => x.Contains("/" + name + "\""));
				return line == null ? string.Empty : ": src/NotYetBuilt.props has " + line.Trim();
			} catch (Exception) {
				return string.Empty;
			}
		}

	}

}
