// Part of the loopback stand-ins for the game's servers (GameServer, CrossPromotionServer), not
// a real service: an HttpListener on a free port of 127.0.0.1, answered on a background thread.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// What both stand-in servers share: an HttpListener on a free loopback port, served on a
    /// background thread.
    /// </summary>
    internal static class Loopback
    {
        public static HttpListener Listen(out int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                    return listener;
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    listener.Close();
                }
            }
        }

        public static void Serve(HttpListener listener, Action<HttpListenerContext> answer)
        {
            Thread thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    try
                    {
                        answer(context);
                    }
                    catch (Exception)
                    {
                        context.Response.Abort();
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Close(HttpListener listener)
        {
            if (listener != null && listener.IsListening)
                listener.Close();
        }

        public static string Body(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        public static void Reply(HttpListenerContext context, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
