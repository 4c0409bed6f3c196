// Stand-in of the Twitch chat server (irc.chat.twitch.tv): a small IRC server on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TwitchChat
{
    public class ChatServer : IDisposable
    {
        const string Host = "tmi.twitch.tv";

        readonly TcpListener m_Listener;
        readonly Thread m_AcceptThread;
        readonly List<Client> m_Clients = new List<Client>();
        volatile bool m_Running = true;

        public int Port { get; private set; }

        public ChatServer(int port = 0)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            m_AcceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "TwitchChat accept" };
            m_AcceptThread.Start();
        }

        // A viewer's chat line, sent to every client that joined the channel.
        public void Say(string viewerNick, string channel, string text)
        {
            Relay(null, viewerNick, Channel(channel), text);
        }

        public void Dispose()
        {
            m_Running = false;
            m_Listener.Stop();
            lock (m_Clients)
            {
                foreach (Client c in m_Clients) c.Close();
                m_Clients.Clear();
            }
            m_AcceptThread.Join(1000);
        }

        static string Channel(string channel)
        {
            return channel.TrimStart('#').ToLowerInvariant();
        }

        void AcceptLoop()
        {
            while (m_Running)
            {
                TcpClient tcp;
                try
                {
                    tcp = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var client = new Client(tcp);
                lock (m_Clients) m_Clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true, Name = "TwitchChat client" }.Start();
            }
        }

        void Serve(Client c)
        {
            try
            {
                string line;
                while (m_Running && (line = c.reader.ReadLine()) != null)
                {
                    if (!Handle(c, line)) break;
                }
            }
            catch (Exception)
            {
            }
            lock (m_Clients) m_Clients.Remove(c);
            c.Close();
        }

        bool Handle(Client c, string line)
        {
            int space = line.IndexOf(' ');
            string cmd = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
            string args = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (cmd)
            {
                case "PASS":
                    c.pass = args;
                    break;
                case "NICK":
                    // Any token after "oauth:" is accepted here; Twitch checks it against the
                    // account.
                    if (!c.pass.StartsWith("oauth:") || c.pass.Length <= 6 || args.Length == 0)
                    {
                        c.Send(":" + Host + " NOTICE * :Login authentication failed");
                        return false;
                    }
                    c.display = args;
                    c.nick = args.ToLowerInvariant();
                    // Only replies 001 and 376 are sent here; Twitch sends the full welcome run of
                    // 001 to 004, then 375, 372 and 376.
                    c.Send(":" + Host + " 001 " + c.nick + " :Welcome, GLHF!");
                    c.Send(":" + Host + " 376 " + c.nick + " :>");
                    break;
                case "CAP":
                    if (args.StartsWith("REQ", StringComparison.OrdinalIgnoreCase))
                    {
                        string caps = args.Substring(args.IndexOf(':') + 1);
                        if (caps.Contains("twitch.tv/tags")) c.tags = true;
                        // Every requested capability is acknowledged here, where Twitch rejects
                        // unknown ones with NAK; only twitch.tv/tags changes the output.
                        c.Send(":" + Host + " CAP * ACK :" + caps);
                    }
                    break;
                case "USER":
                    break;
                case "JOIN":
                case "PART":
                    if (c.nick == null) break;
                    foreach (string ch in args.Split(','))
                    {
                        string name = Channel(ch);
                        lock (c.channels)
                        {
                            if (cmd == "JOIN") c.channels.Add(name); else c.channels.Remove(name);
                        }
                        // JOIN is only echoed here; Twitch follows it with the channel's names
                        // list (353 and 366).
                        c.Send(":" + c.nick + "!" + c.nick + "@" + c.nick + "." + Host + " " + cmd + " #" + name);
                    }
                    break;
                case "PING":
                    c.Send(":" + Host + " PONG " + Host + " " + (args.Length > 0 ? args : ":" + Host));
                    break;
                case "PRIVMSG":
                    int colon = args.IndexOf(" :", StringComparison.Ordinal);
                    if (c.nick != null && colon > 0) Relay(c, c.display, Channel(args.Substring(0, colon)), args.Substring(colon + 2));
                    break;
                case "QUIT":
                    return false;
            }
            return true;
        }

        void Relay(Client from, string displayName, string channel, string text)
        {
            string nick = displayName.ToLowerInvariant();
            string msg = ":" + nick + "!" + nick + "@" + nick + "." + Host + " PRIVMSG #" + channel + " :" + text;
            // A fixed tag set with empty values, shorter than Twitch's, which also carries fields
            // such as id, room-id, user-id and tmi-sent-ts.
            string tags = "@badges=;color=;display-name=" + displayName + ";emotes=;mod=0;subscriber=0;turbo=0;user-type= ";
            Client[] clients;
            lock (m_Clients) clients = m_Clients.ToArray();
            foreach (Client c in clients)
            {
                bool joined;
                lock (c.channels) joined = c.channels.Contains(channel);
                if (c != from && joined) c.Send(c.tags ? tags + msg : msg);
            }
        }

        class Client
        {
            public readonly TcpClient tcp;
            public readonly StreamReader reader;
            readonly StreamWriter m_Writer;
            public readonly HashSet<string> channels = new HashSet<string>();
            public string pass = "";
            public string nick;
            public string display;
            public bool tags;

            public Client(TcpClient tcp)
            {
                this.tcp = tcp;
                var stream = tcp.GetStream();
                reader = new StreamReader(stream, new UTF8Encoding(false));
                m_Writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
            }

            public void Send(string line)
            {
                try
                {
                    lock (m_Writer) m_Writer.WriteLine(line);
                }
                catch (Exception)
                {
                    Close();
                }
            }

            public void Close()
            {
                tcp.Close();
            }
        }
    }
}
