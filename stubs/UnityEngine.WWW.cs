// Stand-in for Unity's legacy UnityEngine.WWW: a real HTTP GET through System.Net.Http.HttpClient (which honours
// the http_proxy/https_proxy/no_proxy variables). The game's frames run on simulated time, so the request is made
// at once in the constructor, with a real timeout of 5 seconds; afterwards isDone is true and either text holds
// the body or error holds what went wrong.
using System;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; } = "";

        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage response = s_Client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                {
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e is OperationCanceledException ? "Request timeout" : e.Message;
            }
            isDone = true;
        }
    }
}
