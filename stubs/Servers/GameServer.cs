// Stand-in for the game's server that WWWManager posts to (the Router/RouterHandler.ashx of
// NetworkSetting): a plain server on loopback for runs and tests, not the real service. It answers
// the JSON object it was posted with, plus the request's method, path and the cookie it got back;
// it sets a cookie on a request that comes without one. A test can make it answer a text (an
// "ID;message" error) or an error status instead.
using System;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading;

namespace Servers
{
    public sealed class GameServer
    {
        private HttpListener m_Listener;
        private int m_Sessions;

        /// <summary>The loopback port it listens on, once started.</summary>
        public int Port { get; private set; }

        /// <summary>When set, answered as plain text (status 200) instead of the JSON object.</summary>
        public volatile string Text;

        /// <summary>When not 200, answered with an empty body instead.</summary>
        public volatile int Status = 200;

        public GameServer Start()
        {
            m_Listener = Loopback.Listen(out int port);
            Port = port;
            Loopback.Serve(m_Listener, Answer);
            return this;
        }

        public void Stop()
        {
            Loopback.Close(m_Listener);
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string cookie = request.Headers["Cookie"] ?? "";
            if (cookie == "")
                context.Response.AppendHeader("Set-Cookie", "session=" + Interlocked.Increment(ref m_Sessions) + "; Path=/");
            if (Status != 200)
            {
                Loopback.Reply(context, Status, "");
                return;
            }
            if (Text != null)
            {
                Loopback.Reply(context, 200, Text);
                return;
            }
            JsonObject reply;
            try
            {
                reply = JsonNode.Parse(Loopback.Body(request)) as JsonObject ?? new JsonObject();
            }
            catch (Exception)
            {
                reply = new JsonObject();
            }
            reply["method"] = request.HttpMethod;
            reply["path"] = request.Url.AbsolutePath;
            reply["cookie"] = cookie;
            Loopback.Reply(context, 200, reply.ToJsonString());
        }
    }
}
