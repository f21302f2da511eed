// Stand-in for the Unity engine (UnityEngine): WWW as a real HTTP GET. The setting GAME_SERVER_URL
// gives the base address on this machine: a relative URL resolves against it and an absolute URL's
// host is replaced by it. With no setting, a request fails as it does offline.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<string> request;
        private string failure;

        public static string ServerBase
        {
            get
            {
                string value = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
                return string.IsNullOrEmpty(value) ? null : value.TrimEnd('/') + "/";
            }
        }

        public WWW(string url)
        {
            if (ServerBase == null)
            {
                failure = "Could not resolve host: no server is set (GAME_SERVER_URL)";
                return;
            }
            Uri target;
            string address = Uri.TryCreate(url, UriKind.Absolute, out target)
                ? ServerBase + target.PathAndQuery.TrimStart('/')
                : ServerBase + url.TrimStart('/');
            request = Fetch(address);
        }

        private static async Task<string> Fetch(string address)
        {
            using (HttpResponseMessage response = await client.GetAsync(address))
            {
                string body = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                return body;
            }
        }

        /// <summary>A frame waits for the answer, so a download completes within the frame that asks.</summary>
        public bool isDone
        {
            get
            {
                if (request == null) return true;
                try { request.Wait(); }
                catch (AggregateException e) { failure = failure ?? e.InnerException.Message; }
                return true;
            }
        }

        public string error
        {
            get { return isDone ? failure : null; }
        }

        public string text
        {
            get { return isDone && failure == null ? request.Result : ""; }
        }
    }
}
