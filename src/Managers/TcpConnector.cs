/*
 * Manages one TCP game connection as a Unity component. Connect starts a background thread that
 * makes a blocking connect and a 10-second timer that can cancel it. Connect results, incoming
 * messages and disconnect notices reach the main thread through the tasks queue and the locked
 * inMessageQueue, which Update drains and passes to MultiplayerManager.ProcessMessage. Reads are
 * chained: each DoRead parses every complete message in the ByteBuffer and then starts the next
 * read. Outgoing messages are written at once, or held in outQueue until a due time when the
 * network board has delayTcp on. A lost connection is reported as a synthetic "Int.onDisconnect"
 * message.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.Network;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace BRINOLIO.Managers {
    public class TcpConnector : MonoBehaviour {
        private TcpClient client;
        private System.Timers.Timer timerConnecting;
        private NetworkStream stream;
        private bool endConnected;
        private bool debugNet;
        private Action<bool> onResult;
        private Thread thread;

        private const int READ_BUFFER_SIZE = 4096;        
        private ByteBuffer bb =  new ByteBuffer(READ_BUFFER_SIZE);
        private Queue<Message> inMessageQueue = new Queue<Message>();
        private Queue<Message> outQueue = new Queue<Message>();
        private string logName = "game";
        private ConcurrentQueue<Action> tasks = new ConcurrentQueue<Action>();

        void ExecOnMainThread(Action task) {
            tasks.Enqueue(task);
        }

        /// <summary>
        /// Runs queued main-thread actions such as connect results first, then incoming messages,
        /// then any delayed sends that are due, followed by a single Flush.
        /// </summary>
        public void Update() {
            Action task;
            while (tasks.TryDequeue(out task)) {
                task();
            }

            bool hasMessages = false;
            lock (inMessageQueue) {
                hasMessages = inMessageQueue.Count > 0;
            }
            while (hasMessages || inMessageQueue.Count > 0) {
                hasMessages = false;
                Message msg;
                lock (inMessageQueue) {
                    msg = inMessageQueue.Dequeue();
                }
                BaseManager<MultiplayerManager>.instance.ProcessMessage(msg);
            }
            bool needFlush = false;
            long time = GetСurrentMilliseconds();
            // For outgoing messages debugTime is the due time set in SendData. The queue is first
            // in, first out, so sending stops at the first message that is not yet due.
            while (outQueue.Count > 0 && outQueue.Peek().debugTime < time) {
                Message msg = outQueue.Dequeue();
                SendNow(msg);
                needFlush = true;
            }
            if (needFlush) {
                Flush();
            }
        }

        public bool IsConnected() {
            return this.endConnected;
        }
        /// <summary>
        /// A previous connection is closed first. On success, onResult starts the first read and
        /// sends the Connect message carrying the connector token. On failure, it queues a
        /// disconnect notice.
        /// </summary>
        public void Connect(string host, int port) {
            if (client != null) {
                Close();
            }
            client = new TcpClient();
            // new. тестовое отключение 'смарта' тсп сокета. 
            client.NoDelay = true;
            // Must come after the client is created, because setReceiveTimeout reads the client
            // field. The value is 60000 ms.
            setReceiveTimeout(60000);
            endConnected = false;
            onResult = r => {
                if (r && client != null && stream != null) {
                    // The client is passed as the async state so DoRead can tell whether the
                    // connection was replaced before the read finished.
                    stream.BeginRead(bb.array(), bb.arrayOffset() + bb.position(), bb.remaining(), DoRead, client);
                    MsgConnect();
                } else {
                    SendIntDisconnect();
                }
            };
                
            // Elapsed runs on a thread-pool thread, so OnConnectTimeout reports its result through
            // ExecOnMainThread.
            timerConnecting = new System.Timers.Timer(10000);
            timerConnecting.Elapsed += OnConnectTimeout;
            timerConnecting.Start();
            Debug.Log("Connecting " + logName + ": " + host + ":" + port);
            BeginConnectThread(host, port);
        }

        public void setReceiveTimeout(int timeout) {
            client.ReceiveTimeout = timeout;
        }

        private void BeginConnectNative(string host, int port) {
            client.BeginConnect(host, port, DoСonnect, client);
        }
        /// <summary>
        /// Completion callback for BeginConnectNative. If the async state no longer matches the
        /// current client, the old client is closed and the current one is left alone.
        /// </summary>
        private void DoСonnect(IAsyncResult ar) {
            try {
                if (client != ar.AsyncState) {
                    Debug.LogWarning("Connecting " + logName + " changed. Double-connect call?");
                    ((TcpClient)ar.AsyncState).Close();
                    return;
                }
                client.EndConnect(ar);
                outQueue.Clear();
                stream = client.GetStream();
                endConnected = true;
                Debug.Log("Connected " + logName);
                ExecOnMainThread(() => {
                    if (onResult != null) {
                        onResult(true);
                    }
                    onResult = null;
                });
            } catch (Exception e) {
                ExecOnMainThread(() => {
                    Debug.LogError(e);
                    SendIntDisconnect(ar);
                    if (onResult != null) {
                        onResult(false);
                    }
                    onResult = null;
                });
            }
        }

        private void CloseThread() {
            if (thread.IsAlive) {
                thread.Abort();
            }
            thread = null;
        }
        #region connection
        /// <summary>
        /// A connect thread that is still registered is ended before the new one starts.
        /// </summary>
        private void BeginConnectThread(string host, int port) {
            if (thread != null) {
                Debug.LogError(logName + " C: connect try, active: " + endConnected + ", thread: " + (thread != null));
                CloseThread();                
            }
            thread = new Thread(() => ConnectThread(host, port));
            thread.Start();
        }
        private void ConnectThread(string host, int port) {
            // The client and timer in use are captured so that cleanup after a failure clears the
            // fields only if Connect has not replaced them in the meantime.
            TcpClient ownClient = client;
            System.Timers.Timer ownTimer = timerConnecting;
            try {
                client.Connect(host, port);
                timerConnecting.Dispose();
                timerConnecting = null;
                outQueue.Clear();
                stream = client.GetStream();
                endConnected = true;
                Debug.Log("Connected " + logName);
                ExecOnMainThread(() => {
                    if (onResult != null) {
                        onResult(true);
                    }
                    onResult = null;
                });
            } catch (Exception e) {
                if (ownTimer != null) {
                    ownTimer.Dispose();
                }
                if (timerConnecting == ownTimer) {
                    timerConnecting = null;
                }
                if (client == ownClient) {
                    client = null;
                }
                ExecOnMainThread(() => {
                    Debug.LogError(e);
                    if (onResult != null) {
                        onResult(false);
                    }
                    onResult = null;
                });
            }
            // Clears the field only if it still refers to this thread and not to a newer one.
            if (thread == Thread.CurrentThread) {
                thread = null;
            }
        }

        /// <summary>
        /// Disconnect queues the disconnect notice and closes the client, and the failed result is
        /// then delivered on the main thread.
        /// </summary>
        private void OnConnectTimeout(object sender, System.Timers.ElapsedEventArgs e) {
            timerConnecting.Dispose();
            timerConnecting = null;
            Debug.LogWarning("Сonnection " + logName + " timed out!");
            Disconnect();
            ExecOnMainThread(() => {
                if (onResult != null) {
                    onResult(false);
                }
                onResult = null;
            });
        }
        #endregion
        /// <summary>
        /// A result from a replaced client only closes that old client, so the current connection
        /// gets no disconnect notice.
        /// </summary>
        private void SendIntDisconnect(IAsyncResult ar) {
            if (client != ar.AsyncState) {
                Debug.Log("tcp changed, disconnect ignored");
                ((TcpClient)ar.AsyncState).Close();
                return;
            }
            Disconnect();
        }

        /// <summary>
        /// The notice is queued before Close, and only when a client exists, so repeated calls do
        /// not send duplicate notices.
        /// </summary>
        public void Disconnect() {
            if (client != null) {
                SendIntDisconnect();
                Close();
            }
        }

        private void SendIntDisconnect() {
            var msg = new Message("Int.onDisconnect", string.Empty);
            lock (inMessageQueue) {
                inMessageQueue.Enqueue(msg);
            }
        }

        public void MsgConnect() {
            var msg = new Message("Connect", BaseManager<NetworkManager>.instance.connector.GetToken());
            SendData(msg);
        }

        public void MsgPing(long currentMs) {
            var msg = new Message("Ping", string.Empty + currentMs);
            SendData(msg);
        }

        public void Close() {
            Debug.Log(logName + " C: close, active: " + endConnected + ", thread:" + (thread != null));
            if (thread != null) {
                CloseThread();                
            }
            endConnected = false;
            if (client != null) {                
                // The fields are cleared before closing, so late callbacks that compare client
                // with their async state treat the connection as replaced.
                NetworkStream tmp = this.stream;
                TcpClient tmpClient = this.client;
                this.stream = null;
                this.client = null;                
                if (tmp != null) {
                    tmp.Close();
                }
                if (tmpClient != null) {
                    tmpClient.Close();
                }
            }
        }

        private void DoRead(IAsyncResult ar) {
            try {
                if (client != ar.AsyncState) {
                    Debug.Log("tcp changed, readAsync ignored");
                    SendIntDisconnect(ar);
                    return;
                }
                // A count of 0 means the remote side closed the stream, which is reported as a
                // disconnect below.
                int count = stream.EndRead(ar);
                // add at position of read operation, because maybe we need more than 1 read op
                if (count > 0) {
                    this.bb.position(this.bb.position() + count);
                }

                if (debugNet)
                    Debug.Log("DoRead: " + count);
                if (count < 1) {
                    SendIntDisconnect(ar);
                    return;
                }
                // Each message starts from a mark. If a partial message throws
                // EndOfStreamException, reset goes back to that mark so its bytes are kept.
                // Example: 100 bytes holding a 60-byte message and the first 40 bytes of a 70-byte
                // one; the first message is queued, reset returns to offset 60, compact moves the
                // 40 bytes to the front, and the next read appends after them.
                bb.flip();
                try {
                    while (bb.hasRemaining()) {
                        bb.mark();
                        var msg = Message.ReadFromBuffer(bb);
						// For incoming messages debugTime is the local receive time.
						msg.debugTime = GetСurrentMilliseconds();
                        lock (inMessageQueue) {
                            inMessageQueue.Enqueue(msg);
                        }
                    }
                } catch (EndOfStreamException) {
                    bb.reset();
                    // read not enough data - do not compacted.
                }
                if (bb.hasRemaining()) {
                    bb.compact();
                } else {
                    bb.clear();
                }
                
                // Starts the next read at the current buffer position, after any leftover bytes,
                // into the remaining space.
                stream.BeginRead(bb.array(), bb.arrayOffset() + bb.position(), bb.remaining(), DoRead, client);
            } catch (Exception e) {
                Debug.LogError("Reading message " + e);
                SendIntDisconnect(ar);
            }
        }

        /// <summary>
        /// Returns the local clock, not the estimated server time.
        /// </summary>
        public long GetСurrentMilliseconds() {
            return BaseManager<NetworkManager>.instance.timeSyncClient.GetLocalTime();
        }

        public void Flush() {
            this.stream.Flush();
        }
        public void SendData(Message msg) {
            if (client == null) {
                Debug.LogError("Client is null");
                return;
            }
            if (BaseManager<NetworkManager>.instance.board.delayTcp) {
                // Example: with delayMs 200 and a local time of 10000, the message goes out on the
                // first Update after 10200.
                msg.debugTime = GetСurrentMilliseconds() + BaseManager<NetworkManager>.instance.board.delayMs;
                outQueue.Enqueue(msg);
            } else {
                SendNow(msg);
                Flush();
            }
        }
        /// <summary>
        /// The message is serialized into memory first and then written in one call. A failed write
        /// is logged and the message is dropped, and no disconnect is raised.
        /// </summary>
        private void SendNow(Message msg) {
            var ms = new MemoryStream();
            var br = new BinaryWriter(ms);
            msg.WriteToStream(br);
            try {
                if (client != null) {
                    ms.WriteTo(stream);
                } else {
                    Debug.LogError("Client is null");
                }
            } catch (Exception e) {
                // exception is skip because next message is sended
                // also package missed but its ok
                Debug.LogError(e.Message);
            }
        }
    }
}
