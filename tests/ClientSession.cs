using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI.Windows;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The least of a start harness these tests need until the shared one (tests/GameHarness.cs,
    /// branch boot) lands: the engine and the managers reset, Resources at src/Resources, a fresh
    /// run folder as working directory (local.xml) and persistent data, the server stand-in in this
    /// process on free ports, frames until a condition.
    /// </summary>
    public static class TempHarness
    {
        public sealed class ServerPorts { public int http, game, chat; }

        static ServerPorts server;
        static string repoRoot;
        static StreamWriter log;

        /// <summary>The game's log of the current run, in game.log of its run folder.</summary>
        static void OnLog(string message, string stackTrace, LogType type)
        {
            lock (typeof(TempHarness)) log?.WriteLine(type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
        }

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

        /// <summary>Resets the engine and points the game at a new run folder whose local.xml names the server stand-in and the device id.</summary>
        public static string Reset(string duid)
        {
            EngineLoop.Reset();
            WindowSystem.ResetState();
            ResetManagers();
            EngineLoop.paced = false;
            EngineLoop.logToConsole = false;
            EngineLoop.resourcesPath = Path.Combine(RepoRoot, "src", "Resources");
            var run = Path.Combine(Path.GetTempPath(), "server2-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(run);
            EngineLoop.persistentDataPath = Path.Combine(run, "userdata");
            Directory.SetCurrentDirectory(run);
            lock (typeof(TempHarness))
            {
                if (log == null) Application.logMessageReceivedThreaded += OnLog;
                log?.Dispose();
                log = new StreamWriter(Path.Combine(run, "game.log")) { AutoFlush = true };
            }
            var ports = Server();
            AddEventSystem();
            File.WriteAllText(Path.Combine(run, "local.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<properties>\n  <duid>" + duid + "</duid>\n  <authHost>127.0.0.1</authHost>\n  <authPort>" + ports.http + "</authPort>\n</properties>\n");
            return run;
        }

        /// <summary>The start scene's event system, as stubs/Player builds it (the input manager's first phase needs its modules).</summary>
        static void AddEventSystem()
        {
            var go = new GameObject("EventSystem");
            go.SetActive(false);
            go.AddComponent<BRINOLIO.Gameplay.Modules.Input.AdvancedEventSystem>();
            go.AddComponent<BRINOLIO.Gameplay.Modules.Input.MouseInputModule>();
            var joystick = go.AddComponent<BRINOLIO.Gameplay.Modules.Input.JoystickInputModule>();
            joystick.inputConfig = ScriptableObject.CreateInstance<BRINOLIO.Gameplay.Modules.Input.InputConfig>();
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.SetActive(true);
        }

        /// <summary>Frames until the condition holds; false after timeout seconds of real time.</summary>
        public static bool RunUntil(Func<bool> condition, float timeout = 15f)
        {
            var end = DateTime.UtcNow.AddSeconds(timeout);
            while (true)
            {
                if (condition()) return true;
                if (DateTime.UtcNow > end) return false;
                EngineLoop.Step(1f / 30f);
                Thread.Sleep(2);
            }
        }

        static void ResetManagers()
        {
            var baseManager = typeof(GameManager).Assembly.GetType("BRINOLIO.Managers.BaseManager`1");
            foreach (var t in typeof(GameManager).Assembly.GetTypes())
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

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>The server stand-in of the test run (GameHarness's: one server a process, its settings are static).</summary>
        public static ServerPorts Server()
        {
            var ports = GameHarness.StartServer();
            return server = new ServerPorts { http = ports.http, game = ports.game, chat = ports.chat };
        }
    }

    /// <summary>
    /// One game client in this process, started the way the login screen starts it: GameManager.Setup
    /// and the start phases, the server check, a guest sign-in with local.xml's device id, the
    /// profile, the after-auth phase. Then tests call the managers as the screens do.
    /// </summary>
    public sealed class ClientSession : IDisposable
    {
        public readonly string duid;
        public readonly TempHarness.ServerPorts ports;
        public ILocalProfile Profile => SocialUtils.GetActive().GetLocalProfile(0);
        public readonly List<string> errors = new List<string>();

        ClientSession(string duid)
        {
            this.duid = duid;
            TempHarness.Reset(duid);
            ports = TempHarness.Server();
            Application.logMessageReceivedThreaded += OnLog;
        }

        void OnLog(string message, string stackTrace, LogType type)
        {
            if (type == LogType.Exception || type == LogType.Error) lock (errors) errors.Add(message);
        }

        /// <summary>Runs a coroutine of the game on GameManager and frames until it ends.</summary>
        static void RunCoroutine(IEnumerator routine, float timeout = 30f)
        {
            var done = false;
            GameManager.instance.StartCoroutine(Then(routine, () => done = true));
            Assert.True(TempHarness.RunUntil(() => done, timeout), "a start phase did not end");
        }

        static IEnumerator Then(IEnumerator routine, Action done)
        {
            yield return GameManager.instance.StartCoroutine(routine);
            done();
        }

        /// <summary>Calls a manager's method that answers through a callback, and frames until it answers.</summary>
        public static T Call<T>(Action<Action<T>> call, float timeout = 15f) where T : class
        {
            T result = null;
            call(r => result = r);
            Assert.True(TempHarness.RunUntil(() => result != null, timeout), "no answer");
            return result;
        }

        public static ClientSession Boot(string duid = null)
        {
            var session = new ClientSession(duid ?? "test-" + Guid.NewGuid().ToString("N").Substring(0, 12));
            GameManager.Setup(Battle.Mode.Default, (response, quit) => session.errors.Add("GameManager error " + response.error.code));
            RunCoroutine(GameManager.WaitForStart((m, p) => { }));
            var check = Call<ResponseData<CheckServerResponseTO>>(NetworkManager.CheckServer);
            Assert.False(check.WithError(), "checkServer: " + check.error?.code);
            RunCoroutine(GameManager.WaitForStartLate((m, p) => { }));
            var auth = Call<ResponseData<AuthResponseTO>>(cb => NetworkManager.AuthGuest(UsersManager.GetUID(), cb));
            Assert.False(auth.WithError(), "auth: " + auth.error?.code);
            session.SignedIn();
            return session;
        }

        /// <summary>What the login screen does once signed in: the profile, then the after-auth phase.</summary>
        public void SignedIn()
        {
            var profile = Call<ResponseData<ProfileResponseTO>>(NetworkManager.GetProfile);
            Assert.False(profile.WithError(), "profile/get: " + profile.error?.code);
            var platform = SocialUtils.GetActive();
            platform.GetLocalProfileForEdit(0).SetAuthenticated(true);
            platform.SetLocalProfile(profile.data);
            var sent = false;
            CampaignManager.TryToSendOfflineCache(() => sent = true);
            Assert.True(TempHarness.RunUntil(() => sent), "campaign offline cache");
            RunCoroutine(GameManager.WaitForStartAfterAuth());
        }

        public void Dispose()
        {
            Application.logMessageReceivedThreaded -= OnLog;
            if (MultiplayerManager.instance != null) MultiplayerManager.Disconnect(() => { });
            if (ChatManager.instance != null) ChatManager.instance.Close();
        }
    }

    /// <summary>
    /// A second player in the same process, scripted from the game's own wire classes: the HTTP
    /// calls as RequestData/ResponseData in the game's JSON, the game server's frames as the game's
    /// Message, the chat frames as the chat's type and JSON body.
    /// </summary>
    public sealed class Peer : IDisposable
    {
        readonly TempHarness.ServerPorts ports;
        readonly HttpClient http = new HttpClient();
        public string token;
        public long userId;
        public string name;
        TcpClient game;
        Stream gameStream;
        readonly List<Message> gameIn = new List<Message>();
        TcpClient chat;
        readonly List<KeyValuePair<int, string>> chatIn = new List<KeyValuePair<int, string>>();

        public Peer(TempHarness.ServerPorts ports, string duid = null)
        {
            this.ports = ports;
            var auth = Post<AuthResponseTO>("v/profile/auth", new AuthTO { client = BRINOLIO.ProductInfo.VERSION.ToString(), authType = (byte)AuthTO.AuthType.GUEST, duid = duid ?? "peer-" + Guid.NewGuid().ToString("N") });
            Assert.False(auth.WithError(), "peer auth: " + auth.error?.code);
            token = auth.data.token;
            userId = auth.data.userId;
            name = Post<ProfileResponseTO>("v/profile/get", null).data.name;
        }

        public ResponseData<T> Post<T>(string path, ModelTO to, string withToken = null) where T : IModelTO
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + ports.http + "/" + path)
            {
                Content = new StringContent(JSON.Serialize(new RequestData<ModelTO>(to)), Encoding.UTF8, "application/json"),
            };
            request.Headers.Add("token", withToken ?? token ?? string.Empty);
            var text = http.Send(request).Content.ReadAsStringAsync().Result;
            return JSON.Deserialize<ResponseData<T>>(text);
        }

        // ---- game server

        /// <summary>Connects to the game server and sends Connect with the token; answers the server's reply (Connected, or Disconnected for a token it refuses).</summary>
        public Message ConnectGame(string answer = "Connected")
        {
            game = new TcpClient();
            game.Connect(IPAddress.Loopback, ports.game);
            gameStream = game.GetStream();
            new Thread(() =>
            {
                var reader = new BinaryReader(gameStream);
                try { while (true) { var m = Message.ReadFromStream(reader); lock (gameIn) gameIn.Add(m); } }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            Send("Connect", token);
            return Expect(answer);
        }

        public void Send(string func, string msg)
        {
            var ms = new MemoryStream();
            new Message(func, msg).WriteToStream(new BinaryWriter(ms));
            lock (this) { ms.WriteTo(gameStream); gameStream.Flush(); }
        }

        public void Send<T>(string func, T value) => Send(func, JSON.Serialize(value));

        /// <summary>The first received frame of that func not taken yet (frames run meanwhile, so the game client goes on too).</summary>
        public Message Expect(string func, float timeout = 15f)
        {
            Message found = null;
            TempHarness.RunUntil(() =>
            {
                lock (gameIn)
                {
                    found = gameIn.FirstOrDefault(m => m.func == func);
                    if (found != null) gameIn.Remove(found);
                }
                return found != null;
            }, timeout);
            Assert.True(found != null, "the peer got no " + func);
            return found;
        }

        // ---- chat server: Int16 type, Int32 length (big-endian), JSON body; the first frame is the chat AuthTO

        public void ConnectChat()
        {
            chat = new TcpClient();
            chat.Connect(IPAddress.Loopback, ports.chat);
            var stream = chat.GetStream();
            new Thread(() =>
            {
                var header = new byte[6];
                try
                {
                    while (true)
                    {
                        ReadAll(stream, header);
                        var type = (short)((header[0] << 8) | header[1]);
                        var body = new byte[(header[2] << 24) | (header[3] << 16) | (header[4] << 8) | header[5]];
                        ReadAll(stream, body);
                        lock (chatIn) chatIn.Add(new KeyValuePair<int, string>(type, Encoding.UTF8.GetString(body)));
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            SendChat(BRINOLIO.ServerApi.Chat.AuthTO.version, new BRINOLIO.ServerApi.Chat.AuthTO { id = userId, name = name });
        }

        static void ReadAll(Stream s, byte[] buffer)
        {
            for (int o = 0; o < buffer.Length;)
            {
                var n = s.Read(buffer, o, buffer.Length - o);
                if (n <= 0) throw new EndOfStreamException();
                o += n;
            }
        }

        public void SendChat<T>(short type, T to)
        {
            var body = Encoding.UTF8.GetBytes(JSON.Serialize(to));
            var frame = new byte[6 + body.Length];
            frame[0] = (byte)(type >> 8); frame[1] = (byte)type;
            frame[2] = (byte)(body.Length >> 24); frame[3] = (byte)(body.Length >> 16); frame[4] = (byte)(body.Length >> 8); frame[5] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 6, body.Length);
            lock (this) chat.GetStream().Write(frame, 0, frame.Length);
        }

        public void SendChat<T>(T to) where T : BRINOLIO.ServerApi.Chat.ChatTO => SendChat((short)to.GetTypeTO(), to);

        public T ExpectChat<T>(BRINOLIO.ServerApi.Chat.Type type, Func<T, bool> which = null, float timeout = 15f) where T : class
        {
            T found = null;
            TempHarness.RunUntil(() =>
            {
                lock (chatIn)
                {
                    foreach (var kv in chatIn.Where(x => (byte)x.Key == (byte)type).ToList())
                    {
                        var to = JSON.Deserialize<T>(kv.Value);
                        if (which != null && !which(to)) continue;
                        chatIn.Remove(kv);
                        found = to;
                        break;
                    }
                }
                return found != null;
            }, timeout);
            Assert.True(found != null, "the peer's chat got no " + type);
            return found;
        }

        public void Dispose()
        {
            game?.Close();
            chat?.Close();
            http.Dispose();
        }
    }

    [CollectionDefinition(Collection, DisableParallelization = true)]
    public class ClientCollection
    {
        /// <summary>Tests that boot the game share its static managers and the engine: one at a time.</summary>
        public const string Collection = "client";
    }
}
