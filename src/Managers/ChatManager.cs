/*
 * Keeps one client connection to the chat server, authenticates it and exchanges typed messages
 * whose bodies are UTF-8 JSON, with the message type sent as a byte. After login, or when offline
 * mode is switched off, ConnectInitial calls Connect, which sends the auth message once the link
 * is up and then flushes messages queued while connecting. Update polls the connection every
 * frame; incoming data reaches OnRecMsg, which updates the member list, raises the message,
 * member, history and state-list events, or turns notify-flagged types into notifications. The
 * local user's presence (state and whereIs) is sent to the server after a debounce in SetUserData,
 * and the server subscription for other users' presence is resent from Update whenever the watched
 * ids change. JSON and JSONT are static helpers for converting objects to and from JSON text.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using FullSerializer;
using BRINOLIO.ServerApi.Chat;
using Steamworks;
using UnityEngine;
using UnityEngine.UI.Windows.Examples.ColorSelector;
using UnityEngine.UI.Windows.Extensions.Net;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Extensions.Tiny;
using AuthTO = BRINOLIO.ServerApi.Chat.AuthTO;
using Debug = UnityEngine.Debug;
using MultiplayerCustomTab = BRINOLIO.UI.Menu.MultiplayerCustomTab;
using Type = BRINOLIO.ServerApi.Chat.Type;

namespace BRINOLIO.Managers {

	using BRINOLIO.Gameplay;
	using BRINOLIO.Managers.Network;
	using BRINOLIO.Managers.Notifications;
	using BRINOLIO.Managers.SocialPlatforms;
	using BRINOLIO.UI;
	using BRINOLIO.UI.Menu;
	using ServerApi = ServerApi.Chat;
	using NotificationSystem = Notifications.NotificationSystem;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Extensions;
	using UnityEngine.UI.Windows.Plugins.Localization;

	public class ChatManager : BaseManager<ChatManager> {
		
		public class OnMessageEvent : ME.Events.SimpleEvent<ServerApi.ChatMsg> { }
		public class OnMemberEvent : ME.Events.SimpleEvent<ServerApi.ChatMember> { }
		public class OnHistoryEvent : ME.Events.SimpleEvent<ServerApi.ChatHistory> { }
		public class OnStateListEvent : ME.Events.SimpleEvent<ServerApi.ChatOnStateList> { }

		/// <summary>
		/// Per-user presence callbacks keyed by server user id; their keys, together with
		/// friendsIds, make up the subscription list sent to the server.
		/// </summary>
		private Dictionary<long, Action<ServerApi.ChatOnStateList.Item>> stateCallbacks = new Dictionary<long, Action<ChatOnStateList.Item>>();
		private List<Int64> friendsIds = new List<Int64>();

		protected Callback<PersonaStateChange_t> personaStateChange;

		private OnMessageEvent onMessage = new OnMessageEvent();
		private OnMemberEvent onMember = new OnMemberEvent();
		private OnHistoryEvent onHistory = new OnHistoryEvent();
		private OnStateListEvent onStateList = new OnStateListEvent();

		private Dictionary<ulong, Action<ServerApi.ChatOnStateList.Item>> steamStateCallbacks =
			new Dictionary<ulong, Action<ServerApi.ChatOnStateList.Item>>();

		private NetClient net = new NetClient();

		private List<ServerApi.ChatMemberList.Item> users = new List<ServerApi.ChatMemberList.Item>();
		/// <summary>
		/// Messages accepted by SendMsg while a connect is in progress; OnConnect sends them in
		/// order on success or drops them all on failure.
		/// </summary>
		private List<ChatTO> outQueue = new List<ChatTO>();
		/// <summary>
		/// Set when the watched ids change, and cleared by Update after it sends the subscription.
		/// </summary>
		private bool stateDirty;


		private int usersOnline = 0;

		/// <summary>
		/// Start time of the latest connect attempt, used by Reconnect to measure how long ago it
		/// began; it starts at the Unix epoch, so the first check sees a very large interval.
		/// </summary>
		[NonSerialized] private DateTime connectDT = TimeSyncCore.Jan1st1970;
		[NonSerialized] private int minDelay = 5;
		[NonSerialized] private int maxDelay = 640;
		/// <summary>
		/// Current reconnect wait in seconds, between minDelay and maxDelay: it doubles after each
		/// failed connect (5, 10, 20 … 640) and drops back to minDelay after a success.
		/// </summary>
		[NonSerialized] private int reconnectDelay = 5;
		/// <summary>
		/// Auth data of the last successful connect; while it is null, SendMsg refuses to send and
		/// Reconnect does nothing.
		/// </summary>
		[NonSerialized] private AuthTO authTO;
		[NonSerialized] private bool connecting = false;
		[NonSerialized] private bool needReconnect = false;
		private float nextUpdateTs = 0;

		public override LocalizationKey GetCaption() {
			return new LocalizationKey(string.Format("Managers|{0}", this.GetType().Name));
		}

		public override IEnumerator Initialize(Action callback) {

			this.net.SetName("chat");
			
			this.RegisterOnStateList(this.OnStateListPerItem);
			
			WindowSystem.onTransition.AddListener(this.OnScreenTransition);
			
			WindowSystemInput.onAnyPointerDown.AddListener(this.OnAnyKey);

			return base.Initialize(callback);
		}

		public override IEnumerator InitializeAfterAuth(Action callback) {

			// In offline mode no connection is opened, and sends will not trigger reconnects.
			this.needReconnect = !SocialUtils.IsOfflineMode();
			if (this.needReconnect == true) {
				this.ConnectInitial();
			}

			// Removing before adding keeps a single subscription even if this method runs more
			// than once.
			OfflineManager.onModeChanged -= this.OnOfflineModeChanged;
			OfflineManager.onModeChanged += this.OnOfflineModeChanged;

			return base.InitializeAfterAuth(callback);
		}

		private void OnOfflineModeChanged(Boolean offlineMode) {
			this.needReconnect = !offlineMode;
			// Going online starts a connect, unless one is under way, so that sends are accepted
			// again.
			if (this.needReconnect == true && this.connecting == false) {
				this.ConnectInitial();
			}
		}

		private void OnScreenTransition(Int32 index, Int32 fromId, Int32 toId, Boolean hide) {

			// Throttles presence updates from screen changes to at most one every 60 seconds of
			// real time.
			if (Time.realtimeSinceStartup > this.nextUpdateTs) {
				ChatManager.instance.SetWhereIs(0);
				this.nextUpdateTs = (Time.realtimeSinceStartup + 60f);
			}

		}
		
		private void ConnectInitial() {

			// Auth data is taken from the first local profile: its server user id and user name.
			var profile = SocialUtils.GetActive().GetLocalProfile(0);
			var authTO = new ServerApi.AuthTO
			{
				id = profile.serverUserId,
				name = profile.userName,
			};
			this.Connect(authTO, (bool b) => { this.OnConnect(b); });

		}

		public void OnApplicationFocus(Boolean focus) {

			// Sending the unchanged state restarts the debounced presence send, so the server
			// hears from this client again after focus or pause changes.
			this.SetState(this.state);

		}

		public void OnApplicationPause(Boolean pause) {

			this.SetState(this.state);

		}

		private void Reconnect()
		{
			// Reconnect is only reached from SendMsg, so reconnect attempts happen only when there
			// is something to send.
			var d = (DateTime.UtcNow - this.connectDT).TotalSeconds;
			// If the last connect succeeded (delay back at minimum) but dropped within 20 seconds
			// of starting, the wait jumps straight to 640 seconds. For example, a link that
			// connects at t=0 and is gone when a send happens at t=10 gets no new attempt until
			// t>640.
			if (this.connecting == false && this.reconnectDelay == this.minDelay && d < 20) {
				this.reconnectDelay = this.maxDelay;
			}
			// Reconnecting reuses the auth data from the last successful connect.
			if (this.connecting == false && this.authTO != null && d > this.reconnectDelay) {
				var host = BaseManager<UsersManager>.instance.GetLinkHost();
				Debug.Log(string.Format("Chat reconnecting to host: {0} ...", host));
				this.Connect(this.authTO, (success) => { this.OnConnect(success); });
			}
		}

		private void OnConnect(bool success)
		{
			if (success == true) {
				for (int i = 0; i < this.outQueue.Count; i++) {
					// The queue is sent in the order messages were added; _SendMsg is used
					// directly because the connection is already known to be up.
					this._SendMsg(this.outQueue[i]);
				}
				this.outQueue.Clear();
			} else {
				if (this.outQueue.Count > 0) {
					Debug.LogWarning("Connect fail, ignoring " + this.outQueue.Count + " Msgs");
					this.outQueue.Clear();
				}
			}
		}

		private void Connect(AuthTO authTO, Action<bool> onResult = null)
		{
			// An existing connection counts as success at once; a call made while connecting gets
			// no callback at all.
			if (net.Connected() == true) {
				Debug.Log("Chat, Is already connected");
				if (onResult != null) {
					onResult.Invoke(true);
				}
			} else if (connecting == true) {
				Debug.LogError("Chat, Is already connecting");
			} else {
				this.connectDT = DateTime.UtcNow;
				this.connecting = true;
				var host = BaseManager<UsersManager>.instance.GetLinkHost();
				net.Connect(host, BaseManager<UsersManager>.instance.GetLinkPort(), (bool b) => {
					var d = (DateTime.UtcNow - this.connectDT).TotalSeconds;
					Debug.Log(string.Format("Chat connect to host: {0} r: {1} s: {2}", host, b, d));
					// Failure doubles the wait, capped at maxDelay; success resets it to minDelay.
					this.reconnectDelay = (b == false ? System.Math.Min(this.reconnectDelay * 2, this.maxDelay) : this.minDelay);
					if (b == true) {
						// The auth message uses AuthTO.version as its type byte instead of
						// GetTypeTO, and authTO is stored only after it is sent, so other sends
						// stay blocked until the link is both up and authenticated.
						net.SendMsg(AuthTO.version, this.SerializeB(authTO));
						this.authTO = authTO;
					}
					this.connecting = false;
					if (onResult != null) {
						onResult(b);
					}
				});
				// The receive handler is attached as soon as a connect starts, before its result
				// is known.
				net.onRecMsg = OnRecMsg;
			}
		}

		public bool IsConnected()
		{
			return net.Connected();
		}

		private void Update() {

			// Polls the connection once per frame; received messages are handled synchronously
			// through OnRecMsg.
			net.ReceiveMsg();

			// The dirty flag is kept until the connection is up and authenticated, so the list is
			// sent once connected.
			if (this.stateDirty == true && this.authTO != null && net.Connected() == true) {
				// The HashSet merges per-user callback ids and friend ids, so an id present in
				// both is sent once.
				var ids = new HashSet<Int64>(this.stateCallbacks.Keys);
				ids.UnionWith(this.friendsIds);
				var cmd = new ServerApi.ChatRegisterOnStateList { senderIds = new List<Int64>(ids) };
				SendMsg(cmd);
				this.stateDirty = false;
			}

		}

		public void SendMsg<T>(T to) where T : ChatTO {
			if (this.authTO == null) {
				Debug.LogError("Sending Msg in Non-Auth Mode: " + to.GetTypeTO());
				return;
			}
			if (net.Connected() == false) {
				// When offline mode turned this off, a dropped link is not retried and the message
				// is only logged.
				if (this.needReconnect == true) {
					this.Reconnect();
				}
				// Reconnect may have just started a connect; only then is the message queued,
				// otherwise it is discarded with an error.
				if (this.connecting == true) {
					this.outQueue.Add(to);
				} else {
					Debug.LogError("SendMsg On Disconnected: " + to.GetTypeTO());
				}
				return;
			}
			this._SendMsg(to);
		}
		
		private void _SendMsg<T>(T chatTO) where T : ChatTO
		{
			// Logging of outgoing traffic is controlled by the network manager's board setting,
			// the same flag OnRecMsg checks.
			if (NetworkManager.instance.board.logTcp)
			{
				Debug.Log("Chat> " + chatTO.GetTypeTO());
			}
			net.SendMsg((byte)chatTO.GetTypeTO(), this.Serialize(chatTO));
		}

		public void SendMsgSilently<T>(T chatTO) where T : ChatTO {
			this.SendMsg(chatTO);
		}

		private void OnRecMsg(Int16 typeShort, byte[] data)
		{
			// The type arrives as a short but only its low byte is used to select the handler.
			var t = (Type)((byte)typeShort);
			if (NetworkManager.instance.board.logTcp)
			{
				Debug.Log(">Chat " + t + ": " + data.Length);
			}
			if (t == Type.OnMsg)
			{
				this.onMessage.Invoke(this.Deserialize<ServerApi.ChatMsg>(data));
			}
			else if (t == Type.OnMember)
			{
				var msg = Deserialize<ServerApi.ChatMember>(data);

				// The member list is kept current from single join/leave events, while the online
				// count is taken from the server's count rather than from the list length.
				if (msg.added == true) {
					this.users.Add(new ServerApi.ChatMemberList.Item { senderId = msg.senderId, sender = msg.sender });
				} else {
					users.RemoveAll(i => i.senderId == msg.senderId);
				}

				this.usersOnline = msg.count;	


				this.onMember.Invoke(msg);
			}
			else if (t == Type.OnMemberList)
			{
				var msg = Deserialize<ServerApi.ChatMemberList>(data);
				this.users.Clear();
				this.users.AddRange(msg.list);
				// A full member list replaces the cached one; unlike OnMember, no event is raised
				// here.
				this.usersOnline = this.users.Count;
			}
			else if (t == Type.OnHistory)
			{
				var msg = Deserialize<ServerApi.ChatHistory>(data);
				this.onHistory.Invoke(msg);
				// History listeners are cleared after each reply, so a callback passed to
				// GetHistory runs for one history reply only.
				this.onHistory.RemoveAllListeners();
			}
			else if (t == Type.OnStateList)
			{
				var msg = Deserialize<ServerApi.ChatOnStateList>(data);
				this.onStateList.Invoke(msg);
		        if (NetworkManager.instance.board.logTcp)
		        {
		            Debug.Log(">Chat " + t + ": " + Encoding.UTF8.GetString(data, 0, data.Length));
		        }
            }
			else if (((byte)typeShort & /*NotifyBit*/16) == 16)
			{
				DecodeNotifyMsg(t, data);
			}
		}

		/// <summary>
		/// Builds one notification per known notify type and hands it to NotificationsManager;
		/// unknown types produce nothing.
		/// </summary>
		public void DecodeNotifyMsg(Type type, byte[] data)
		{
			if (type == Type.OnNotifyBase)
			{
				var msg = this.Deserialize<ServerApi.NotifySystemTO>(data);
				var notification = new NotificationSystem()
				{
					id = msg.id,
					timestamp = 1000L,
					isNew = true,
					lifetime = -1,
					priority = NotificationPriority.Warning,
					subject = msg.subjectRK,
					body = msg.bodyRK
				};
				NotificationsManager.AddNew(notification);
			}
			else if (type == Type.OnNotifyFriendRequest)
			{
				var msg = this.Deserialize<ServerApi.NotifyFriendRequestTO>(data);
				var notification = new NotificationFriendRequest()
				{
					id = msg.id,
					timestamp = 1000L,
					isNew = true,
					lifetime = -1,
					priority = NotificationPriority.Warning,
					subject = "Notifications|FriendRequest|Subject",
                    body = "Notifications|FriendRequest|Body",
					senderId = msg.senderId,
					senderName = msg.senderName
				};
				NotificationsManager.AddNew(notification);
			}
			else if (type == Type.OnNotifyFriendAccept)
			{
				var msg = this.Deserialize<ServerApi.NotifyFriendAcceptTO>(data);
				var notification = new NotificationFriendAccept()
				{
					id = msg.id,
					timestamp = 1000L,
					isNew = true,
					lifetime = -1,
					priority = NotificationPriority.Warning,
                    subject = "Notifications|FriendAccept|Subject",
                    body = "Notifications|FriendAccept|Body",
					senderId = msg.senderId,
					senderName = msg.senderName
				};
				NotificationsManager.AddNew(notification);
			}
			else if (type == Type.OnNotifyFriendDecline)
			{
				var msg = this.Deserialize<ServerApi.NotifyFriendDeclineTO>(data);
				var notification = new NotificationFriendDecline()
				{
					id = msg.id,
					timestamp = 1000L,
					isNew = true,
					lifetime = -1,
					priority = NotificationPriority.Warning,
                    subject = "Notifications|FriendDecline|Subject",
                    body = "Notifications|FriendDecline|Body",
					senderId = msg.senderId,
					senderName = msg.senderName
				};
				NotificationsManager.AddNew(notification);
			}
			else if (type == Type.OnNotifyGameRequest)
			{
				var msg = this.Deserialize<ServerApi.NotifyGameRequestTO>(data);
				var notification = new NotificationGameRequest()
				{
					id = msg.id,
					timestamp = 1000L,
					isNew = true,
					lifetime = 30,
					priority = NotificationPriority.Warning,
                    subject = "Notifications|GameRequest|Subject",
                    body = "Notifications|GameRequest|Body",
					senderId = msg.senderId,
					senderName = msg.senderName,
					roomId = msg.roomId,
                    clientType = MultiplayerCustomTab.ClientType.Client
                };
				NotificationsManager.AddNew(notification);
			}
			else if (type == Type.OnNotifySpectatorInvite)
			{
				var msg = this.Deserialize<ServerApi.NotifySpectatorInviteTO>(data);
				// Spectator invites reuse the game request notification and differ only in their
				// text keys and the Spectator client type.
				var notification = new NotificationGameRequest()
				{
					id = msg.id,
					timestamp = 1000L,
					isNew = true,
					lifetime = 30,
					priority = NotificationPriority.Warning,
                    subject = "Notifications|SpectatorGameRequest|Subject",
                    body = "Notifications|SpectatorGameRequest|Body",
					senderId = msg.senderId,
					senderName = msg.senderName,
					roomId = msg.roomId,
                    clientType = MultiplayerCustomTab.ClientType.Spectator
                };
				NotificationsManager.AddNew(notification);
			}
			else if (type == Type.OnNotifyConsoleAction)
			{
				var msg = this.Deserialize<ServerApi.NotifyConsoleActionTO>(data);
				var notification = new NotificationConsoleAction()
				{
					id = msg.id,
					timestamp = 1000L,
					isNew = true,
					lifetime = -1,
					priority = NotificationPriority.Default,
					action = msg.action,
				};
				NotificationsManager.AddNew(notification);
			}
		}

		/// <summary>
		/// Registered in Initialize as an onStateList listener; it caches the latest list so that
		/// newly registered callbacks can be replayed, then calls the callback stored for each
		/// listed sender id.
		/// </summary>
		private void OnStateListPerItem(ServerApi.ChatOnStateList msg)
		{
			// A null list is ignored, which also covers the replay in RegisterOnStateChanged
			// before any list has arrived.
			if (msg == null || msg.list == null) return;

			this.lastChangeList = msg;
			Debug.Log(">Chat UpdateList: " + msg.list.Count);
			foreach (var item in msg.list)
			{
				Action<ChatOnStateList.Item> stateCallback;
				if (this.stateCallbacks.TryGetValue(item.senderId, out stateCallback))
				{
					stateCallback(item);
				}
			}
		}

		private ServerApi.ChatOnStateList lastChangeList;

		protected T2 DeserializeB<T2>(byte[] data) {
			return this.Deserialize<T2>(data);
		}

		protected byte[] SerializeB<T2>(T2 data) {
			return this.Serialize(data);
		}

		/// <summary>
		/// Bytes are decoded as UTF-8 and parsed with the FullSerializer-based JSON helper; a null
		/// result is possible for "{}" bodies or parse errors.
		/// </summary>
		private T2 Deserialize<T2>(byte[] data) {
			var str = Encoding.UTF8.GetString(data, 0, data.Length);
			return JSON.Deserialize<T2>(str);
		}

		private byte[] Serialize<T2>(T2 data) {
			var str = JSON.Serialize<T2>(data);
			return Encoding.UTF8.GetBytes(str);
		}

		public void RegisterOnMessage(Action<ServerApi.ChatMsg> callback)
		{
			onMessage.AddListener(callback);
		}

		public void UnregisterOnMessage(Action<ServerApi.ChatMsg> callback)
		{
			onMessage.RemoveListener(callback);
		}

		public void GetHistory(Action<ServerApi.ChatHistory> callback)
		{
			onHistory.AddListener(callback);
			SendMsg<ChatTO>(ServerApi.GetHistory.instance);
		}

		private const float CHAT_STATE_TIMEOUT = 3f;
		private int iteration;
		public byte whereIs;
		public byte state;

		public void SetWhereIs(byte v)
		{
			whereIs = v;
			// Each call takes a new iteration number; any SetUserData coroutine still running for
			// an older number stops, so only the latest call sends.
			StartCoroutine(SetUserData(++iteration));
			this.UpdateLocalStates();
		}

	    private float lastStateTime;
		public void SetState(byte v)
		{
			state = v;
		    // Records when the state was last set, so OnAnyKey can resend it after 10 seconds.
		    lastStateTime = Time.realtimeSinceStartup;
			StartCoroutine(SetUserData(++iteration));
		    this.UpdateLocalStates();
        }

        public void OnAnyKey() {
		    // Input during a battle does not refresh presence.
		    if (Battle.current != null) return;
			var t = Time.realtimeSinceStartup;
			if (t >= lastStateTime+10) {
				this.SetState(this.state);
			}
		}

	    /// <summary>
	    /// The local user's own state is not sent back by the server, so any callback registered
	    /// for the local server user id is called here directly with the current state and whereIs.
	    /// </summary>
	    private void UpdateLocalStates()
	    {
	        var serverUserId = SocialUtils.GetActive().GetLocalProfile(0).serverUserId;
	        Action<ChatOnStateList.Item> stateCallback;
	        if (this.stateCallbacks.TryGetValue(serverUserId, out stateCallback))
	        {
	            stateCallback(new ChatOnStateList.Item {
	                senderId = serverUserId,
	                state = this.state,
                    whereIs = this.whereIs,
	            });
	        }
	    }

	    /// <summary>
	    /// Debounce countdown shared by all SetUserData coroutines, which is why a newer coroutine
	    /// continues from the time an older one had left.
	    /// </summary>
	    private float timer = CHAT_STATE_TIMEOUT;
		/// <summary>
		/// Counts the shared timer down frame by frame, then sends the current state and whereIs
		/// once. For example, SetState at t=0 and SetWhereIs at t=1 both end up in a single
		/// ChatSetState sent at about t=3, because the second coroutine only waits out the
		/// remaining two seconds.
		/// </summary>
		IEnumerator<byte> SetUserData(int iteration)
		{
			while (timer>0)
			{
				if (iteration != this.iteration) yield break;
				timer -= Time.deltaTime;
				yield return 0;
			}
			if (iteration != this.iteration) yield break;
			// The timer is refilled after sending, so the next change again waits about three
			// seconds before it is sent.
			timer += CHAT_STATE_TIMEOUT;

			var cmd = new ServerApi.ChatSetState { whereIs = whereIs, state = state };
			// Goes through SendMsg, so the presence update is subject to the same auth, queueing
			// and reconnect rules.
			this.SendMsgSilently(cmd);
		}

		public List<ServerApi.ChatMemberList.Item> GetUsers()
		{
			// Returns the live list itself, so later member events are visible to the caller and
			// changes made by the caller affect the cache.
			return users;
		}

		public int GetUsersOnline()
		{
			return this.usersOnline;
		}

        public void RegisterOnMember(Action<ChatMember> callback)
        {
            onMember.AddListener(callback);
        }

        public void UnregisterOnMember(Action<ChatMember> callback)
        {
            onMember.RemoveListener(callback);
        }

		public void RegisterOnStateList(Action<ChatOnStateList> callback) {
			this.onStateList.AddListener(callback);
		}

		public void UnregisterOnStateList(System.Action<ChatOnStateList> callback) {
			this.onStateList.RemoveListener(callback);
		}

		public void UnregisterOnStateListAll() {
			// A null id list asks the server to clear all subscriptions; local callbacks are
			// cleared regardless of whether the message was sent. The managers' own state list
			// listeners stay, so later registrations are still dispatched.
			var cmd = new ServerApi.ChatRegisterOnStateList { senderIds = null };
            SendMsg(cmd);
			
			this.stateCallbacks.Clear();
			this.steamStateCallbacks.Clear();
        }

		/// <summary>
		/// A new entry starts from an empty lambda, so the stored delegate stays non-null after
		/// callbacks are removed. The latest cached list is then replayed so the new callback can
		/// get a known state at once, and the subscription is marked for resending.
		/// </summary>
		public void RegisterOnStateChanged(Int64 senderId, Action<ChatOnStateList.Item> callback) {
			Action<ChatOnStateList.Item> t;
			if (this.stateCallbacks.TryGetValue(senderId, out t)) {
				t += callback;
				this.stateCallbacks[senderId] = t;
			} else {
				t = (item) => {};
				t += callback;
				this.stateCallbacks.Add(senderId, t);
			}
			
			OnStateListPerItem(this.lastChangeList);
			this.stateDirty = true;
		}

		public void UnregisterOnStateChanged(Int64 senderId, Action<ChatOnStateList.Item> callback) {
			Action<ChatOnStateList.Item> t;
			if (this.stateCallbacks.TryGetValue(senderId, out t)) {
				// The id stays in stateCallbacks after removal, so it stays in the subscription
				// list sent from Update.
				t -= callback;
				this.stateCallbacks[senderId] = t;
			}
		}

		public void RegisterOnStateChanged(IProfile sender, Action<ChatOnStateList.Item> callback) {
			// Profiles without a positive server user id cannot be watched and only produce an
			// error log.
			if (sender.serverUserId > 0) {
				this.RegisterOnStateChanged(senderId: sender.serverUserId, callback: callback);
			} else {
				Debug.LogError("RegisterOnStateChanged can't be called on serverUserId <= 0L");
			}
		}

		public void UnregisterOnStateChanged(IProfile sender, Action<ChatOnStateList.Item> callback) {
			if (sender.serverUserId > 0) {
				this.UnregisterOnStateChanged(senderId: sender.serverUserId, callback: callback);
			} else {
				Debug.LogError("RegisterOnStateChanged can't be called on serverUserId <= 0L");
			}
		}

		public void UpdateOnStateChangedFriends(IEnumerable<Int64> ids) {
			this.friendsIds.Clear();
			// Replaces the friend id set; Update sends the new subscription once the link is
			// authenticated.
			this.friendsIds.AddRange(ids);
			this.stateDirty = true;
		}

		public void Close()
		{
			Debug.Log("Closing chat");
			// Clearing authTO stops SendMsg from sending and Reconnect from trying until a new
			// Connect succeeds.
			this.authTO = null;
			net.Close();
			connecting = false;
		}

		public void OnApplicationQuit() {
			this.Close();
		}

	}

	/**
	 * Facilitates JSON serialization.
	 */
	public static class JSONT {

		private static System.Text.Encoding enc = System.Text.Encoding.UTF8;

		public static string Serialize<T>(T data) {
			return JSONT.SerializeT(data: data);
		}

		public static T Deserialize<T>(string data) {
			return JSONT.DeserializeT<T>(data: data);
		}

		public static byte[] SerializeB<T>(T data) {
			// The byte variants encode and decode with UTF-8 around the same Json calls as the
			// string variants.
			return JSONT.enc.GetBytes(Json.Encode(data, prettyPrint: false));
		}

		public static T DeserializeB<T>(byte[] data) {
			return Json.Decode<T>(JSONT.enc.GetString(data, 0, data.Length));
		}

		public static string SerializeT<T>(T data) {
			return Json.Encode(data, prettyPrint: false);
		}

		public static T DeserializeT<T>(string data) {
			var obj = Json.Decode<T>(data);
			return obj;
		}

	}

	/**
	 * Facilitates JSON serialization.
	 */
	public static class JSON {

		public static string Serialize<T>(T source) {
			fsData data;
			var serializer = new fsSerializer();
			serializer.TrySerialize(source, out data);
			// The serialized data is written as compressed JSON text.
			return fsJsonPrinter.CompressedJson(data);
		}

		public static T Deserialize<T>(string data) {
			var obj = default(T);
			// Null text gives default(T), and the literal "{}" is not parsed, so it also gives
			// default(T), which is null for reference types.
			if (data == null) {
				return obj;
			}

            try
			{
				if (data != "{}") {
					var json = fsJsonParser.Parse(data);
					var serializer = new fsSerializer();
					serializer.TryDeserialize(json, ref obj);
				}
			}
			catch (Exception ex)
			{
				// Parse or conversion errors are logged and not rethrown; the caller then gets
				// default(T) or whatever had been filled in before the error.
				Debug.LogException(ex);
			}
			return obj;
		}

        /// <summary>
        /// Non-generic version for a type known only at run time; it returns null in the same cases
        /// where the generic version returns default.
        /// </summary>
        public static object Deserialize(string data, System.Type type) {
			if (data == null) {
				return null;
			}

			object obj = null;
			try {
				if (data != "{}") {
					var json = fsJsonParser.Parse(data);
					var serializer = new fsSerializer();
					serializer.TryDeserialize(json, type, ref obj);
				}
			} catch (Exception ex) {
				Debug.LogException(ex);
			}

			return obj;
		}

	}

}
