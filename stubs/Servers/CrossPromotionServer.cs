// Stand-in for the cross-promotion service that WelviraCrossPromotion calls (CrossPromotionSettings.
// ServerUrl): a plain server on loopback for runs and tests, not the real service. "GET next?app="
// answers the next ad of the list it was given, in turn, as {"BundleName": ..., "Order": n} with n
// its place in the list from 1; "POST show" records the JSON body of a reported show.
using System.Collections.Generic;
using System.Net;
using System.Text.Json.Nodes;

namespace Servers
{
    public sealed class CrossPromotionServer
    {
        private readonly string[] m_Bundles;
        private readonly List<string> m_Asks = new List<string>();
        private readonly List<JsonObject> m_Shows = new List<JsonObject>();
        private HttpListener m_Listener;

        public CrossPromotionServer(params string[] bundles)
        {
            m_Bundles = bundles;
        }

        /// <summary>Its address ending with a slash, as CrossPromotionSettings.ServerUrl holds it.</summary>
        public string Url { get; private set; }

        /// <summary>The app named by each "next" request so far.</summary>
        public string[] Asks
        {
            get { lock (m_Asks) return m_Asks.ToArray(); }
        }

        /// <summary>The body of each "show" report so far.</summary>
        public JsonObject[] Shows
        {
            get { lock (m_Shows) return m_Shows.ToArray(); }
        }

        public CrossPromotionServer Start()
        {
            m_Listener = Loopback.Listen(out int port);
            Url = "http://127.0.0.1:" + port + "/";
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
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET" && path == "/next" && m_Bundles.Length > 0)
            {
                int turn;
                lock (m_Asks)
                {
                    turn = m_Asks.Count % m_Bundles.Length;
                    m_Asks.Add(request.QueryString["app"]);
                }
                JsonObject ad = new JsonObject { ["BundleName"] = m_Bundles[turn], ["Order"] = turn + 1 };
                Loopback.Reply(context, 200, ad.ToJsonString());
            }
            else if (request.HttpMethod == "POST" && path == "/show")
            {
                JsonObject show = JsonNode.Parse(Loopback.Body(request)) as JsonObject;
                lock (m_Shows)
                    m_Shows.Add(show);
                Loopback.Reply(context, 200, "{}");
            }
            else
            {
                Loopback.Reply(context, 404, "");
            }
        }
    }
}
