// Stand-in of the game's feedback server: an HTTP server on 127.0.0.1 only that keeps in memory the comments posted to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace CommentServer
{
    public class FeedbackServer : IDisposable
    {
        readonly HttpListener m_Listener = new HttpListener();
        readonly List<string> m_Comments = new List<string>();
        readonly Thread m_Thread;

        public int Port { get; }

        // Listens on http://127.0.0.1:port/ (5087 is the game's default, see Resources/ServerRequest.txt).
        public FeedbackServer(int port = 5087)
        {
            Port = port;
            m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true, Name = "CommentServer" };
            m_Thread.Start();
        }

        public IReadOnlyList<string> Comments
        {
            get { lock (m_Comments) return m_Comments.ToArray(); }
        }

        // Waits until at least count comments have come, or the timeout passes.
        public bool WaitForComments(int count, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            lock (m_Comments)
            {
                while (m_Comments.Count < count)
                {
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(m_Comments, left)) return m_Comments.Count >= count;
                }
                return true;
            }
        }

        // POST /comment with a form field "comment": 200 and the comment is kept; anything else is 400 or 404.
        void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = m_Listener.GetContext(); }
                catch (Exception) { return; }
                int status = 404;
                if (ctx.Request.Url.AbsolutePath == "/comment")
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string comment = ctx.Request.HttpMethod == "POST" ? FormField(body, "comment") : null;
                    status = comment == null ? 400 : 200;
                    if (comment != null)
                    {
                        lock (m_Comments)
                        {
                            m_Comments.Add(comment);
                            Console.WriteLine("[comment server] received: " + comment);
                            Monitor.PulseAll(m_Comments);
                        }
                    }
                }
                ctx.Response.StatusCode = status;
                ctx.Response.Close();
            }
        }

        static string FormField(string body, string name)
        {
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == name) return WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return null;
        }

        public void Dispose()
        {
            if (m_Listener.IsListening) m_Listener.Stop();
            m_Listener.Close();
        }
    }
}
