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
    /// One game client in this process, started the way the login screen starts it: GameManager.Setup
    /// and the start phases, the server check, a guest sign-in with local.xml's device id, the
    /// profile, the after-auth phase. Then tests call the managers as the screens do.
    /// </summary>
    public sealed class ClientSession : IDisposable
    {
        public readonly string duid;
        public readonly GameHarness game;
        public GameHarness.ServerPorts ports => game.Server;
        public ILocalProfile Profile => SocialUtils.GetActive().GetLocalProfile(0);
        public readonly List<string> errors = new List<string>();
        static GameHarness current;

        ClientSession(string duid)
        {
            this.duid = duid;
            game = NewRun(duid);
            if (!global::Player.Program.AddEventSystem()) throw new InvalidOperationException("no event system");
        }

        /// <summary>A new run (GameHarness.Reset with the server) whose local.xml also names a device id of its own, so each run signs in a new guest.</summary>
        public static GameHarness NewRun(string duid)
        {
            var game = current = GameHarness.Reset(withServer: true);
            File.WriteAllText(Path.Combine(game.RunDir, "local.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<properties>\n  <duid>" + duid + "</duid>\n  <authHost>127.0.0.1</authHost>\n  <authPort>" + game.Server.http + "</authPort>\n</properties>\n");
            return game;
        }

        /// <summary>Frames of the current run until the condition holds (false after timeout seconds of game time).</summary>
        public static bool RunUntil(Func<bool> condition, float timeout = 60f) => current.RunUntil(condition, timeout);

        /// <summary>Runs a coroutine of the game on GameManager and frames until it ends.</summary>
        static void RunCoroutine(IEnumerator routine, float timeout = 120f)
        {
            var done = false;
            GameManager.instance.StartCoroutine(Then(routine, () => done = true));
            Assert.True(ClientSession.RunUntil(() => done, timeout), "a start phase did not end");
        }

        static IEnumerator Then(IEnumerator routine, Action done)
        {
            yield return GameManager.instance.StartCoroutine(routine);
            done();
        }

        /// <summary>Calls a manager's method that answers through a callback, and frames until it answers.</summary>
        public static T Call<T>(Action<Action<T>> call, float timeout = 60f) where T : class
        {
            T result = null;
            call(r => result = r);
            Assert.True(ClientSession.RunUntil(() => result != null, timeout), "no answer");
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
            Assert.True(ClientSession.RunUntil(() => sent), "campaign offline cache");
            RunCoroutine(GameManager.WaitForStartAfterAuth());
        }

        public void Dispose()
        {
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
        readonly GameHarness.ServerPorts ports;
        readonly HttpClient http = new HttpClient();
        public string token;
        public long userId;
        public string name;
        TcpClient game;
        Stream gameStream;
        readonly List<Message> gameIn = new List<Message>();
        TcpClient chat;
        readonly List<KeyValuePair<int, string>> chatIn = new List<KeyValuePair<int, string>>();

        public Peer(GameHarness.ServerPorts ports, string duid = null)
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

        /// <summary>Connects to the game server and sends Connect with the token; answers the server's Connected.</summary>
        public Message ConnectGame()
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
            return Expect("Connected");
        }

        public void Send(string func, string msg)
        {
            var ms = new MemoryStream();
            new Message(func, msg).WriteToStream(new BinaryWriter(ms));
            lock (this) { ms.WriteTo(gameStream); gameStream.Flush(); }
        }

        public void Send<T>(string func, T value) => Send(func, JSON.Serialize(value));

        /// <summary>The first received frame of that func not taken yet (frames run meanwhile, so the game client goes on too).</summary>
        public Message Expect(string func, float timeout = 60f)
        {
            Message found = null;
            ClientSession.RunUntil(() =>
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

        public T ExpectChat<T>(BRINOLIO.ServerApi.Chat.Type type, Func<T, bool> which = null, float timeout = 60f) where T : class
        {
            T found = null;
            ClientSession.RunUntil(() =>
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
}
