// Stand-in for the Unity engine: WWW over a real HTTP client, WWWForm, and AndroidJavaClass (the
// Android plugin is a device: its calls are printed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// An HTTP request that starts when made: a GET, or a POST when it has a body. Yielding it
    /// waits until it is done; error holds the transport error or the failing status line.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseCookies = false });

        private readonly Task m_Task;
        private volatile bool m_Done;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Task = Send(url, postData, headers);
        }

        public string error { get; private set; }
        public string text { get; private set; } = "";

        /// <summary>Header names in upper case, as Unity's WWW gives them, with the STATUS line.</summary>
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public override bool keepWaiting
        {
            get { return !m_Done; }
        }

        private async Task Send(string address, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
                if (postData != null)
                    request.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    Dictionary<string, string> received = new Dictionary<string, string>();
                    received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (var header in response.Headers.Concat(response.Content.Headers))
                        received[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
                    responseHeaders = received;
                    text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                m_Done = true;
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A form; only its default headers are used here.
    /// </summary>
    public class WWWForm
    {
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    /// <summary>
    /// A Java class of the Android plugin; the plugin is a device here, so each call is printed.
    /// </summary>
    public class AndroidJavaClass : IDisposable
    {
        private readonly string m_ClassName;

        public AndroidJavaClass(string className)
        {
            m_ClassName = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            EngineHost.Print(m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void Dispose()
        {
        }
    }
}
