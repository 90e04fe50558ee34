// Stand-in for Unity's UnityEngine.WWW (engine not available here): a real HTTP request, waited on as a CustomYieldInstruction.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly Task _request;
        private string _text = string.Empty;
        private string _error;

        public WWW(string url, WWWForm form)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new FormUrlEncodedContent(form.fields);
            _request = Send(request);
        }

        public bool isDone
        {
            get { return _request.IsCompleted; }
        }

        public string text
        {
            get { return isDone ? _text : string.Empty; }
        }

        public string error
        {
            get { return isDone ? _error : null; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await Client.SendAsync(request))
                {
                    _text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }
    }
}
