using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.UI.Windows;
using Xunit;

// Every test that starts the game shares the engine's static state and the one in-process server.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The start of a job test: the engine stand-in reset, Resources at src/Resources, the
    /// persistent data (PlayerPrefs) in a fresh temp folder that is also the working directory
    /// (where the game reads local.xml), optionally the server stand-in (stubs/Server) in this
    /// process on free ports, then the game's flow from its start window, run frame by frame.
    ///   var game = GameHarness.Start(withServer: true);      // resets, writes local.xml, shows MainLoaderScreen
    ///   game.RunUntil(() => ..., 60f);                       // a new guest: the first-start battle
    /// or, to the main menu:
    ///   var game = GameHarness.Reset(withServer: true);
    ///   game.SaveFirstStartCompleted();                      // a device that has played the first-start maps
    ///   game.ShowStart(GameHarness.GameStart);
    ///   game.RunUntilShown&lt;MainMenuScreen&gt;(60f);
    /// Tests that use it share the engine's static state: they run one at a time (the collection below).
    /// </summary>
    public sealed class GameHarness
    {
        public const string Collection = "engine";
        public const string GameStart = "BRINOLIO.UI.Other.MainLoader.MainLoaderScreen";
        public const float Step = 1f / 30f;

        /// <summary>The run folder: working directory (local.xml) and persistentDataPath.</summary>
        public string RunDir { get; private set; }
        /// <summary>The server stand-in's ports when it runs, else null.</summary>
        public ServerPorts Server { get; private set; }
        /// <summary>Every log line the game wrote since the start, with its type.</summary>
        public readonly List<KeyValuePair<LogType, string>> Log = new List<KeyValuePair<LogType, string>>();

        static string repoRoot;
        static ServerPorts server;
        static readonly object serverGate = new object();

        /// <summary>The repository root (the folder with src/Game.csproj), found upwards from the test binaries.</summary>
        public static string RepoRoot
        {
            get
            {
                if (repoRoot != null) return repoRoot;
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj"))) return repoRoot = dir.FullName;
                throw new InvalidOperationException("no src/Game.csproj above " + AppContext.BaseDirectory);
            }
        }

        /// <summary>
        /// Resets the engine and the window system, points Resources at src/Resources and the
        /// persistent data and working directory at a new temp folder with a local.xml (the
        /// server stand-in's auth port when withServer, else a closed port: the offline path),
        /// then starts the game's flow at its start window (startWindow: a type's full name).
        /// </summary>
        public static GameHarness Start(bool withServer, string startWindow = GameStart, string runDir = null)
        {
            var game = Reset(withServer, runDir);
            game.ShowStart(startWindow);
            return game;
        }

        static GameHarness current;

        /// <summary>
        /// Reset without starting a flow (for tests that prepare the device first, then call
        /// ShowStart). runDir: the run folder of an earlier run (the same device again: its
        /// PlayerPrefs, with the offline cache and the local profile), else a new one.
        /// </summary>
        public static GameHarness Reset(bool withServer, string runDir = null)
        {
            if (current != null) Application.logMessageReceivedThreaded -= current.OnLog;
            CloseLinks();
            var game = current = new GameHarness();
            // The game server link of an earlier run ends with it, as a new process has none: its
            // read callbacks (pool threads) would go on reaching for NetworkManager.instance, and
            // one that came after the reset made this run's NetworkManager ahead of its
            // DatabaseManager (NetworkManager.Initialize then read an unloaded database).
            // (A link still connecting has no reads yet; closing it aborts its connect thread, which
            // this runtime refuses: it stays, and its connect result never runs.)
            foreach (var tcp in UnityEngine.Object.FindObjectsOfType<BRINOLIO.Managers.TcpConnector>(true))
                try { tcp.Close(); } catch (PlatformNotSupportedException) { }
            EngineLoop.Reset();
            WindowSystem.ResetState();
            ResetManagers();
            ResetMouseEvents();
            // A battle of an earlier run is no battle of this one (a new process starts with none).
            BRINOLIO.Gameplay.Battle.current = null;
            // The game's own log listeners of an earlier run go with its objects.
            typeof(Application).GetField("logMessageReceived", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            EngineLoop.quitRequested = false;
            EngineLoop.paced = false;
            EngineLoop.logToConsole = false;
            EngineLoop.resourcesPath = Path.Combine(RepoRoot, "src", "Resources");
            game.RunDir = runDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(game.RunDir);
            EngineLoop.persistentDataPath = Path.Combine(game.RunDir, "userdata");
            Directory.SetCurrentDirectory(game.RunDir);
            game.Server = withServer ? StartServer() : null;
            var authPort = game.Server != null ? game.Server.http : ClosedPort();
            File.WriteAllText(Path.Combine(game.RunDir, "local.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<properties>\n  <authHost>127.0.0.1</authHost>\n  <authPort>" + authPort + "</authPort>\n</properties>\n");
            Application.logMessageReceivedThreaded += game.OnLog;
            return game;
        }

        void OnLog(string message, string stackTrace, LogType type)
        {
            lock (Log) Log.Add(new KeyValuePair<LogType, string>(type, type == LogType.Exception ? message + "\n" + stackTrace : message));
        }

        /// <summary>True when a logged line holds the text.</summary>
        public bool Logged(string text)
        {
            lock (Log) return Log.Any(x => x.Value != null && x.Value.Contains(text));
        }

        /// <summary>The lines logged as errors and exceptions.</summary>
        public List<string> Errors()
        {
            lock (Log) return Log.Where(x => x.Key == LogType.Error || x.Key == LogType.Exception || x.Key == LogType.Assert).Select(x => x.Value).ToList();
        }

        /// <summary>
        /// The start scene as the player program builds it (stubs/Player: the event system with its
        /// input modules, the window system, the flow's start window shown).
        /// </summary>
        public void ShowStart(string startWindow)
        {
            if (!global::Player.Program.AddEventSystem() || !global::Player.Program.StartFlow(startWindow, "the flow"))
                throw new InvalidOperationException("the start scene could not be built: " + startWindow);
        }

        /// <summary>
        /// The device's local profile (PlayerPrefs "LocalProfile.BinData", saved by the game's own
        /// BinDataSerializer) with the given first-start maps completed (none given: the three of
        /// FirstStartInfo), waiting for
        /// sync, not yet bound to a server user: what a device holds after those maps were played
        /// offline. Call it after Reset and before ShowStart: at login BinDataSerializer.Load keeps
        /// it (more progress than a new guest's server copy), CampaignManager.TryToSendOfflineCache
        /// sends it, and LoginScreen routes to the main menu instead of the first-start battle (with
        /// all three done, MainMenuScreen's guided first steps of test variant A wait for no click).
        /// </summary>
        public void SaveFirstStartCompleted(params int[] mapIds)
        {
            var firstStart = Resources.Load<BRINOLIO.Database.FirstStartInfo>("Data/Database/Settings/FirstStart");
            var binData = new BRINOLIO.Managers.SocialPlatforms.BinDataEditable((BRINOLIO.ServerApi.ClientDataTO)null);
            foreach (var mapId in mapIds.Length > 0 ? mapIds : new[] { firstStart.mapId1, firstStart.mapId2, firstStart.mapId3 })
                binData.campaign.completed.Add(new BRINOLIO.Managers.SocialPlatforms.BinData.Campaign.Item { mapId = mapId, stars = 1, waitForSync = true });
            BRINOLIO.Managers.SocialPlatforms.BinDataSerializer.Save(binData, 0, r => { });
        }

        /// <summary>Runs frames until a window of type T is shown (true), or timeout seconds of game time pass (false).</summary>
        public bool RunUntilShown<T>(float timeout) where T : WindowBase
        {
            return RunUntil(() => WindowSystem.FindOpened<T>() is T w && w.GetState() == WindowObjectState.Shown, timeout);
        }

        /// <summary>Runs frames of game time until the condition holds (true) or timeout seconds of game time pass (false).</summary>
        public bool RunUntil(Func<bool> condition, float timeout)
        {
            var end = Time.time + timeout;
            while (true)
            {
                if (condition()) return true;
                if (Time.time >= end || EngineLoop.quitRequested) return false;
                EngineLoop.Step(Step);
                // Frames run faster than real time, but network answers come from other threads in
                // real time: a millisecond a frame lets a local answer arrive within a few frames.
                // While an HTTP exchange is in flight a frame takes its step of real time, as the
                // player's frames do, so that a wait of game time is as long for the answer (a busy
                // machine answered after the few frames a test ran past its click).
                Thread.Sleep(WebInFlight() ? (int)(Step * 1000) : 1);
            }
        }

        static readonly System.Collections.IList pendingOperations =
            (System.Collections.IList)typeof(EngineLoop).GetField("pendingOps", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        /// <summary>True while the engine waits for a WWW or UnityWebRequest answer.</summary>
        static bool WebInFlight()
        {
            lock (pendingOperations)
                foreach (var op in pendingOperations)
                    if (op is UnityEngine.Networking.UnityWebRequestAsyncOperation || op.GetType().Name == "WwwOperation") return true;
            return false;
        }

        /// <summary>Runs the given seconds of game time.</summary>
        public void Run(float seconds)
        {
            RunUntil(() => false, seconds);
        }

        /// <summary>The shown windows, last shown last.</summary>
        public static List<WindowBase> Windows() => WindowSystem.GetActiveWindows().Where(x => x != null).ToList();

        /// <summary>What the shown windows show (as the player's 'screen' prints it).</summary>
        public static string Screen() => string.Join("", Windows().Select(w => w.GetListing(true)));

        /// <summary>
        /// The static instances of the game's managers (BaseManager&lt;T&gt;) point at objects the
        /// engine reset dropped; a new run makes them again, as a fresh player would (what a
        /// player's new process does: the engine's domain reload).
        /// </summary>
        static void ResetManagers()
        {
            var gameAssembly = typeof(WindowSystem).Assembly;
            var baseManager = gameAssembly.GetType("BRINOLIO.Managers.BaseManager`1");
            if (baseManager == null) return;
            Type[] types;
            try { types = gameAssembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
            foreach (var t in types)
            {
                if (t.IsAbstract || t.ContainsGenericParameters) continue;
                for (var b = t.BaseType; b != null; b = b.BaseType)
                {
                    if (!b.IsGenericType || b.GetGenericTypeDefinition() != baseManager) continue;
                    foreach (var f in b.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                        if (!f.IsLiteral && !f.IsInitOnly && f.FieldType == b.GetGenericArguments()[0]) f.SetValue(null, null);
                    break;
                }
            }
        }

        /// <summary>
        /// The earlier run's links to the game and chat servers close with it (a new process starts
        /// with none): left open, their reading threads reach into the next run's managers.
        /// </summary>
        static void CloseLinks()
        {
            var multiplayer = ManagerOf<BRINOLIO.Managers.Multiplayer.MultiplayerManager>();
            if (multiplayer != null) BRINOLIO.Managers.Multiplayer.MultiplayerManager.Disconnect(() => { });
            var chat = ManagerOf<BRINOLIO.Managers.ChatManager>();
            if (chat != null) chat.Close();
        }

        /// <summary>The manager's instance of the earlier run, if it made one (reading BaseManager's instance would make one).</summary>
        static T ManagerOf<T>() where T : BRINOLIO.Managers.BaseManager<T> =>
            (T)typeof(BRINOLIO.Managers.BaseManager<T>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        /// <summary>
        /// The game's mouse input module hands its events to listeners through static events; a
        /// gameplay screen of an earlier run, dropped by the engine reset without its OnDeinit,
        /// would still get them (a new process starts without them). So does the joystick input
        /// module its controller (dis)connections, which the windows' console keys listen to.
        /// </summary>
        static void ResetMouseEvents()
        {
            var mouse = typeof(WindowSystem).Assembly.GetType("BRINOLIO.Gameplay.Modules.Input.MouseInputModule");
            if (mouse == null) return;
            foreach (var f in mouse.GetFields(BindingFlags.Static | BindingFlags.Public))
                if (!f.IsInitOnly && f.FieldType.Name.StartsWith("ComponentEvent")) f.SetValue(null, Activator.CreateInstance(f.FieldType));
            foreach (var f in typeof(BRINOLIO.Gameplay.Modules.Input.JoystickInputModule).GetFields(BindingFlags.Static | BindingFlags.Public))
                if (f.FieldType == typeof(BRINOLIO.Gameplay.Modules.Input.JoystickInputModule.ControllerStateChanged)) f.SetValue(null, Activator.CreateInstance(f.FieldType));
        }

        #region Server stand-in
        public sealed class ServerPorts
        {
            public int http, game, chat;
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>A port nothing listens on (the offline path: the connection is refused).</summary>
        public static int ClosedPort() => FreePort();

        /// <summary>
        /// The server stand-in (stubs/Server, referenced by the test project) in this process on
        /// free ports: its Main with a copy of its settings.json, on a background thread. One for
        /// the whole test run (it has no stop); each test's guest is a new user.
        /// </summary>
        public static ServerPorts StartServer()
        {
            lock (serverGate)
            {
                if (server != null) return server;
                var ports = new ServerPorts { http = FreePort(), game = FreePort(), chat = FreePort() };
                var serverDir = Path.Combine(RepoRoot, "stubs", "Server");
                var settings = JsonNode.Parse(File.ReadAllText(Path.Combine(serverDir, "settings.json")));
                settings["httpPort"] = ports.http;
                settings["gamePort"] = ports.game;
                settings["chatPort"] = ports.chat;
                settings["logCalls"] = false;
                var folder = Path.Combine(Path.GetTempPath(), "game-tests", "server-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                var settingsPath = Path.Combine(folder, "settings.json");
                File.WriteAllText(settingsPath, settings.ToJsonString());
                var entry = Assembly.Load("Server").EntryPoint;
                var args = new[] { "--settings", settingsPath, "--data", Path.Combine(serverDir, "data.json") };
                var thread = new Thread(() => entry.Invoke(null, new object[] { args })) { IsBackground = true, Name = "server stand-in" };
                thread.Start();
                var until = DateTime.UtcNow.AddSeconds(20);
                // The chat port is the last the server opens (after the HTTP and game ports). A probe of
                // the HTTP port could arrive while HttpListener.Start is still making its endpoint,
                // which the runtime's listener does not survive (ArgumentNullException in ProcessAccept).
                while (!Listening(ports.chat))
                {
                    if (DateTime.UtcNow > until || !thread.IsAlive) throw new InvalidOperationException("the server stand-in did not start on 127.0.0.1:" + ports.chat);
                    Thread.Sleep(50);
                }
                return server = ports;
            }
        }

        static bool Listening(int port)
        {
            try
            {
                using (var c = new TcpClient())
                {
                    c.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException) { return false; }
        }
        #endregion
    }

    [CollectionDefinition(GameHarness.Collection, DisableParallelization = true)]
    public class EngineCollection { }
}
