// Server stand-in: the TCP chat and presence server. A frame is an Int16 type and an Int32 length (both
// big-endian) and a FullSerializer JSON body of a ServerApi/Chat class; the first frame is the chat AuthTO.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BRINOLIO.ServerApi.Chat;
using FullSerializer;
using static ServerStandIn.State;
using ChatType = BRINOLIO.ServerApi.Chat.Type;

namespace ServerStandIn
{
    public class ChatSession
    {
        public TcpClient tcp;
        public NetworkStream stream;
        public User user;
        public string room = "";
        public byte whereIs;
        /// <summary>UnityEngine.SocialPlatforms.UserState: 0 Online ... 3 Offline, 4 Playing.</summary>
        public byte state;
        public HashSet<long> watching = new HashSet<long>();

        public void Send(ChatTO to)
        {
            var body = Encoding.UTF8.GetBytes(Json.Write(to, to.GetType()));
            var type = (short)to.GetTypeTO();
            var frame = new byte[6 + body.Length];
            frame[0] = (byte)(type >> 8); frame[1] = (byte)type;
            frame[2] = (byte)(body.Length >> 24); frame[3] = (byte)(body.Length >> 16); frame[4] = (byte)(body.Length >> 8); frame[5] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 6, body.Length);
            try { lock (this) stream.Write(frame, 0, frame.Length); } catch (Exception) { }
            if (Program.settings.logCalls) Program.Log(string.Format("chat > {0} {1}: {2}", user?.id, to.GetTypeTO(), Encoding.UTF8.GetString(body)));
        }
    }

    public class ChatServer
    {
        const byte Offline = 3;
        static readonly List<ChatSession> sessions = new List<ChatSession>();
        static readonly Dictionary<string, List<ChatMsg>> rooms = new Dictionary<string, List<ChatMsg>>();
        /// <summary>Notifications not yet answered, by user, kept for users who are offline too.</summary>
        static readonly Dictionary<long, List<NotifyTO>> pending = new Dictionary<long, List<NotifyTO>>();
        static long nextNotifyId;

        public void Start()
        {
            var listener = new TcpListener(IPAddress.Parse(Program.settings.host), Program.settings.chatPort);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var tcp = listener.AcceptTcpClient();
                    tcp.NoDelay = true;
                    new Thread(() => Read(new ChatSession { tcp = tcp, stream = tcp.GetStream() })) { IsBackground = true }.Start();
                }
            }) { IsBackground = true, Name = "chat" }.Start();
        }

        static bool ReadExactly(Stream s, byte[] buffer)
        {
            for (int o = 0; o < buffer.Length;)
            {
                var n = s.Read(buffer, o, buffer.Length - o);
                if (n <= 0) return false;
                o += n;
            }
            return true;
        }

        void Read(ChatSession s)
        {
            var header = new byte[6];
            try
            {
                while (ReadExactly(s.stream, header))
                {
                    var type = (short)((header[0] << 8) | header[1]);
                    var length = (header[2] << 24) | (header[3] << 16) | (header[4] << 8) | header[5];
                    if (length < 0 || length > 1 << 20) break;
                    var body = new byte[length];
                    if (!ReadExactly(s.stream, body)) break;
                    var text = Encoding.UTF8.GetString(body);
                    if (Program.settings.logCalls) Program.Log(string.Format("chat < {0} {1}: {2}", s.user?.id, type, text));
                    lock (Gate) if (!Handle(s, type, text)) break;
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
            catch (Exception e) { Program.Log("chat: " + e); }
            lock (Gate) Gone(s);
            s.tcp.Close();
        }

        bool Handle(ChatSession s, short type, string text)
        {
            var data = Json.Parse(text);
            if (s.user == null)
            {
                // The first message is the chat AuthTO (its type is AuthTO.version): a user who signed in over HTTP.
                var auth = type == AuthTO.version ? Json.Read<AuthTO>(data) : null;
                var user = auth == null ? null : Get(auth.id);
                if (user == null || user.token == null) return false;
                s.user = user;
                foreach (var old in sessions.Where(x => x.user == user).ToList()) { old.tcp.Close(); Gone(old); }
                sessions.Add(s);
                Joined(s);
                return true;
            }
            switch ((ChatType)(byte)type)
            {
                case ChatType.OnMsg: Say(s, Json.Read<ChatMsg>(data)); break;
                case ChatType.GetHistory:
                    var count = data.IsDictionary && data.AsDictionary.TryGetValue("historyCount", out var c) && c.IsInt64 ? (int)c.AsInt64 : 30;
                    var list = rooms.TryGetValue(s.room, out var h) ? h.Skip(Math.Max(0, h.Count - count)).ToList() : new List<ChatMsg>();
                    s.Send(new ChatHistory { list = list });
                    break;
                case ChatType.SetState:
                    var st = Json.Read<ChatSetState>(data);
                    if (st != null) { s.whereIs = st.whereIs; s.state = st.state; Presence(s.user.id, Item(s)); }
                    break;
                case ChatType.RegisterOnStateList:
                    var reg = Json.Read<ChatRegisterOnStateList>(data);
                    s.watching = new HashSet<long>(reg?.senderIds ?? new List<long>());
                    if (s.watching.Count > 0) s.Send(new ChatOnStateList { list = s.watching.Select(StateOf).ToList() });
                    break;
                case ChatType.DoNotifyRead:
                case ChatType.DoNotifyRemove:
                case ChatType.DoNotifyAccept:
                case ChatType.DoNotifyDecline:
                    Answer(s, (ChatType)(byte)type, data.IsDictionary && data.AsDictionary.TryGetValue("reqId", out var r) && r.IsInt64 ? r.AsInt64 : 0);
                    break;
                default: Program.Log("chat: unknown type " + type); break;
            }
            return true;
        }

        static ChatOnStateList.Item Item(ChatSession s) => new ChatOnStateList.Item { ts = Now, room = s.room, senderId = s.user.id, sender = s.user.name, whereIs = s.whereIs, state = s.state };

        static ChatOnStateList.Item StateOf(long id)
        {
            var s = sessions.FirstOrDefault(x => x.user.id == id);
            return s != null ? Item(s) : new ChatOnStateList.Item { ts = Now, senderId = id, sender = Get(id)?.name, state = Offline };
        }

        /// <summary>Tells everyone watching a user of its new state.</summary>
        static void Presence(long id, ChatOnStateList.Item item)
        {
            foreach (var w in sessions.Where(x => x.watching.Contains(id))) w.Send(new ChatOnStateList { list = new List<ChatOnStateList.Item> { item } });
        }

        static void Joined(ChatSession s)
        {
            s.Send(new ChatMemberList
            {
                list = sessions.Select(x => new ChatMemberList.Item { ts = Now, room = x.room, senderId = x.user.id, sender = x.user.name, whereIs = x.whereIs, state = x.state }).ToList(),
            });
            foreach (var x in sessions.Where(x => x != s))
                x.Send(new ChatMember { ts = Now, room = s.room, senderId = s.user.id, sender = s.user.name, added = true, count = sessions.Count, whereIs = s.whereIs, state = s.state });
            Presence(s.user.id, Item(s));
            if (pending.TryGetValue(s.user.id, out var waiting))
            {
                foreach (var n in waiting) s.Send(n);
                waiting.RemoveAll(OneShot);
            }
        }

        static void Gone(ChatSession s)
        {
            if (!sessions.Remove(s)) return;
            foreach (var x in sessions)
                x.Send(new ChatMember { ts = Now, room = s.room, senderId = s.user.id, sender = s.user.name, added = false, count = sessions.Count });
            Presence(s.user.id, StateOf(s.user.id));
        }

        /// <summary>A message goes to its room: the common room ("") reaches everyone, another room those who last spoke in it.</summary>
        static void Say(ChatSession s, ChatMsg m)
        {
            if (m == null || string.IsNullOrWhiteSpace(m.msg)) return;
            s.room = m.room ?? "";
            var msg = new ChatMsg
            {
                ts = Now, room = s.room, senderId = s.user.id, sender = s.user.name, msg = m.msg,
                // Only an admin (by the server's settings) speaks as System or Admin.
                messageType = IsAdmin(s.user) ? m.messageType : (byte)ChatMessageType.Common,
            };
            if (!rooms.TryGetValue(s.room, out var history)) rooms[s.room] = history = new List<ChatMsg>();
            history.Add(msg);
            if (history.Count > 200) history.RemoveAt(0);
            foreach (var x in sessions.Where(x => s.room == "" || x.room == s.room)) x.Send(msg);
        }


        /// <summary>Sends a notification to a user now, or when the user next connects.</summary>
        public static void Notify(long userId, NotifyTO n)
        {
            n.id = ++nextNotifyId;
            var online = sessions.Where(x => x.user.id == userId).ToList();
            foreach (var s in online) s.Send(n);
            // Requests wait for an answer; a friend's accept or decline is delivered once.
            if (online.Count > 0 && OneShot(n)) return;
            if (!pending.TryGetValue(userId, out var list)) pending[userId] = list = new List<NotifyTO>();
            list.Add(n);
        }

        static bool OneShot(NotifyTO n) => n is NotifyFriendAcceptTO || n is NotifyFriendDeclineTO;

        /// <summary>Drops the notifications of a user that no longer need an answer.</summary>
        public static void Forget(long userId, Func<NotifyTO, bool> which)
        {
            if (pending.TryGetValue(userId, out var list)) list.RemoveAll(n => which(n));
        }

        void Answer(ChatSession s, ChatType answer, long id)
        {
            if (!pending.TryGetValue(s.user.id, out var list)) return;
            var n = list.FirstOrDefault(x => x.id == id);
            if (n == null) return;
            if (answer == ChatType.DoNotifyRead) return;
            list.Remove(n);
            if (n is NotifyFriendRequestTO fr && Get(fr.senderId) is User from)
            {
                if (answer == ChatType.DoNotifyAccept)
                {
                    s.user.friends.Add(from.id);
                    Notify(from.id, new NotifyFriendAcceptTO { senderId = s.user.id, senderName = s.user.name });
                }
                else if (answer == ChatType.DoNotifyDecline)
                {
                    from.friends.Remove(s.user.id);
                    Notify(from.id, new NotifyFriendDeclineTO { senderId = s.user.id, senderName = s.user.name });
                }
            }
            else if (n is NotifyGameRequestTO gr && answer == ChatType.DoNotifyDecline) GameServer.Decline(gr.roomId, s.user.id);
        }
    }
}
