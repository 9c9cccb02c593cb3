// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// NetClient: a real TCP client for typed binary messages (the chat uses it).
//
// Frame on the wire (both ways): 2 bytes message type (Int16, big-endian), 4 bytes payload length
// (Int32, big-endian), then the payload bytes. Connect calls back, and received messages reach
// onRecMsg, on the thread that calls ReceiveMsg() (the game calls it every frame).
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.UI.Windows.Extensions.Net {

	public class NetClient {

		public Action<Int16, byte[]> onRecMsg;
		public Action onDisconnected;

		private string name = "net";
		private TcpClient client;
		private NetworkStream stream;
		private Thread readThread;
		private volatile bool connected;
		private volatile bool connecting;
		private readonly object sendLock = new object();
		private readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();

		public void SetName(string name) { this.name = name; }

		public bool Connected() { return this.connected; }


		/// <summary>Connects to host:port in the background; the callback (true on success) runs in ReceiveMsg().</summary>
		public void Connect(string host, int port, Action<bool> callback) {
			this.Close();
			this.connecting = true;
			var tcp = new TcpClient();
			tcp.NoDelay = true;
			this.client = tcp;
			var thread = new Thread(() => {
				var ok = false;
				try {
					tcp.Connect(host, port);
					ok = true;
				} catch (Exception e) {
					this.mainThread.Enqueue(() => Debug.LogWarning(string.Format("[NetClient:{0}] Connect {1}:{2} failed: {3}", this.name, host, port, e.Message)));
				}
				this.mainThread.Enqueue(() => {
					if (this.client != tcp) return;
					this.connecting = false;
					if (ok == true) {
						this.stream = tcp.GetStream();
						this.connected = true;
						this.StartReading(tcp, this.stream);
					}
					if (callback != null) callback.Invoke(ok);
				});
			});
			thread.IsBackground = true;
			thread.Name = "NetClient.Connect." + this.name;
			thread.Start();
		}

		private void StartReading(TcpClient tcp, NetworkStream s) {
			this.readThread = new Thread(() => {
				var header = new byte[6];
				try {
					while (true) {
						if (ReadExactly(s, header, 6) == false) break;
						var type = (short)((header[0] << 8) | header[1]);
						var length = (header[2] << 24) | (header[3] << 16) | (header[4] << 8) | header[5];
						if (length < 0) break;
						var payload = new byte[length];
						if (ReadExactly(s, payload, length) == false) break;
						this.mainThread.Enqueue(() => {
							if (this.client != tcp) return;
							if (this.onRecMsg != null) this.onRecMsg.Invoke(type, payload);
						});
					}
				} catch (Exception) { }
				this.mainThread.Enqueue(() => {
					if (this.client != tcp) return;
					this.connected = false;
					if (this.onDisconnected != null) this.onDisconnected.Invoke();
				});
			});
			this.readThread.IsBackground = true;
			this.readThread.Name = "NetClient.Read." + this.name;
			this.readThread.Start();
		}

		private static bool ReadExactly(NetworkStream s, byte[] buffer, int count) {
			var offset = 0;
			while (offset < count) {
				var n = s.Read(buffer, offset, count - offset);
				if (n <= 0) return false;
				offset += n;
			}
			return true;
		}

		/// <summary>Sends one message; false when not connected or the write failed.</summary>
		public bool SendMsg(short type, byte[] data) {
			if (this.connected == false || this.stream == null) return false;
			data = data ?? new byte[0];
			var frame = new byte[6 + data.Length];
			frame[0] = (byte)(type >> 8);
			frame[1] = (byte)type;
			frame[2] = (byte)(data.Length >> 24);
			frame[3] = (byte)(data.Length >> 16);
			frame[4] = (byte)(data.Length >> 8);
			frame[5] = (byte)data.Length;
			Buffer.BlockCopy(data, 0, frame, 6, data.Length);
			try {
				lock (this.sendLock) {
					this.stream.Write(frame, 0, frame.Length);
					this.stream.Flush();
				}
				return true;
			} catch (Exception e) {
				Debug.LogWarning(string.Format("[NetClient:{0}] Send failed: {1}", this.name, e.Message));
				this.connected = false;
				return false;
			}
		}

		/// <summary>Delivers what arrived since the last call (connect results, messages, disconnects).</summary>
		public void ReceiveMsg() {
			while (this.mainThread.TryDequeue(out var action) == true) action.Invoke();
		}

		public void Close() {
			this.connected = false;
			this.connecting = false;
			var tcp = this.client;
			this.client = null;
			this.stream = null;
			if (tcp != null) {
				try { tcp.Close(); } catch (Exception) { }
			}
		}

	}

}
