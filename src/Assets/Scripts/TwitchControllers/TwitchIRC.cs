/*
 * Connects to an IRC server with a background thread. The thread opens the socket, switches to TLS
 * when the peer is not loopback, flushes commands queued before the connection existed, answers
 * PINGs itself and queues every other server line. Update drains that queue on the Unity main
 * thread and turns each line into an event: chat messages, the first 001 welcome reply as login,
 * and errors as warnings. A session object ties each thread to one StartIRC call, so that a thread
 * from an older call can't publish lines or install its client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.TwitchControllers
{
    // IRC connection to the Twitch chat: a reader thread queues the server's lines, Update raises them on the main thread.
    public class TwitchIRC : MonoBehaviour
    {
        [Serializable]
        public class MsgEvent : UnityEvent<string> { }

        public string server = "127.0.0.1";
        public int port = 6667;
        public string oauth;
        public string nickName;
        public string channelName;

        public MsgEvent messageRecievedEvent = new MsgEvent();
        public UnityEvent loggedInEvent = new UnityEvent();

        public bool loggedIn { get; private set; }
        public bool connected { get { return _client != null && _client.Connected; } }

        private readonly Queue<string> _received = new Queue<string>();
        private readonly Queue<string> _pending = new Queue<string>();
        private readonly object _writeLock = new object();
        private TcpClient _client;
        private StreamWriter _writer;
        private Thread _readerThread;
        /// <summary>
        /// Identity of the current connection attempt, compared by reference only. It is volatile
        /// so the reader thread sees Clear and StartIRC replacing it.
        /// </summary>
        private volatile object _session;

        public void StartIRC()
        {
            // Closing any earlier connection first also empties _pending, so the three login
            // commands below are the first ones flushed to the new socket.
            Clear();
            object session = new object();
            _session = session;
            // For example, a token "abc" is sent as "PASS oauth:abc", while one already starting
            // with "oauth:" is sent unchanged.
            string pass = oauth.StartsWith("oauth:") ? oauth : "oauth:" + oauth;
            SendCommand("PASS " + pass);
            SendCommand("NICK " + nickName.ToLower());
            SendCommand("JOIN #" + channelName.ToLower());
            // Copied into locals so the thread uses this call's settings even if the inspector
            // fields change later.
            string host = server;
            int hostPort = port;
            _readerThread = new Thread(() => ReadLoop(host, hostPort, session)) { IsBackground = true, Name = "TwitchIRC" };
            _readerThread.Start();
        }

        private void ReadLoop(string host, int hostPort, object session)
        {
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(host, hostPort);
                Stream stream = client.GetStream();
                // The token leaves this machine only inside TLS, checked against the server's name.
                if (!IPAddress.IsLoopback(((IPEndPoint)client.Client.RemoteEndPoint).Address))
                {
                    SslStream ssl = new SslStream(stream);
                    ssl.AuthenticateAsClient(host);
                    stream = ssl;
                }
                StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                lock (_writeLock)
                {
                    // If Clear or a newer StartIRC ran since this thread began, this connection is
                    // stale. It is closed without touching the shared fields.
                    if (_session != session)
                    {
                        client.Close();
                        return;
                    }
                    // Set under the write lock, so each SendCommand call either lands in _pending,
                    // which is flushed just below, or is written directly. Commands sent during
                    // the handover are not dropped.
                    _client = client;
                    _writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                    while (_pending.Count > 0) _writer.WriteLine(_pending.Dequeue());
                }
                string line;
                // The session is checked before each blocking read. If Clear closes the client
                // during a read, the read fails, and the resulting exception is not queued because
                // the session no longer matches.
                while (_session == session && (line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("PING "))
                    {
                        // Answered on this thread without reaching Update, so "PING :server" gets
                        // "PONG :server" even while the main thread is busy.
                        SendCommand("PONG " + line.Substring(5));
                        continue;
                    }
                    if (_session == session) lock (_received) _received.Enqueue(line);
                }
            }
            catch (Exception e)
            {
                // Connect, TLS and read failures reach Update as an ERROR line, which ProcessLine
                // logs as a warning.
                if (_session == session) lock (_received) _received.Enqueue("ERROR :" + e.Message);
            }
            client.Close();
        }

        public void SendCommand(string cmd)
        {
            lock (_writeLock)
            {
                // _writer is null before the reader thread has connected and again after Clear, so
                // commands sent then wait in _pending.
                if (_writer == null)
                {
                    _pending.Enqueue(cmd);
                    return;
                }
                try
                {
                    _writer.WriteLine(cmd);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("TwitchIRC: cannot send: " + e.Message);
                }
            }
        }

        public void SendMsg(string msg)
        {
            SendCommand("PRIVMSG #" + channelName.ToLower() + " :" + msg);
        }

        // Tells the chat that voting opens (with the list of what can be spawned) or closes.
        public void SendActivation(bool active, string preset = null)
        {
            if (active)
            {
                SendMsg("Party Hard voting is open! Type #<id> <x> <y> to spawn (x, y from 0 to 100).");
                if (!string.IsNullOrEmpty(preset)) SendMsg(preset);
            }
            else
            {
                SendMsg("Voting is closed, the party starts! Type #<id> to vote for the next item.");
            }
        }

        public void SendKingUser(string userName)
        {
            SendMsg(userName + " is the King of the Party! Pick objectives with #obj <n> <n> <n>.");
        }

        // Drops the connection and everything queued.
        public void Clear()
        {
            // Reset before taking the lock, so a reader thread stops queuing lines even while this
            // call waits for the lock.
            _session = null;
            loggedIn = false;
            lock (_writeLock)
            {
                if (_client != null) _client.Close();
                _client = null;
                _writer = null;
                _pending.Clear();
            }
            lock (_received) _received.Clear();
        }

        private void Update()
        {
            while (true)
            {
                string line;
                lock (_received)
                {
                    // The lock is held only for the dequeue, so event handlers run without
                    // blocking the reader thread's enqueue.
                    if (_received.Count == 0) break;
                    line = _received.Dequeue();
                }
                ProcessLine(line);
            }
        }

        private void ProcessLine(string line)
        {
            // Order matters here: a chat line that happens to contain " 001 " is treated as a
            // message, not as the login reply.
            if (line.Contains("PRIVMSG #"))
            {
                messageRecievedEvent.Invoke(line);
            }
            else if (!loggedIn && line.Contains(" 001 "))
            {
                // Only the first 001 reply after StartIRC raises loggedInEvent, until Clear resets
                // the flag.
                loggedIn = true;
                loggedInEvent.Invoke();
            }
            else if (line.StartsWith("ERROR") || line.Contains("NOTICE * :"))
            {
                Debug.LogWarning("TwitchIRC: " + line);
            }
        }

        private void OnDestroy()
        {
            Clear();
        }

        private void OnApplicationQuit()
        {
            Clear();
        }
    }
}
