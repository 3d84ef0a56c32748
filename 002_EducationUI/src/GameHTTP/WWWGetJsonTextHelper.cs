using System;
using System.Net.Http;
using System.Threading.Tasks;
using FairyGUI;

namespace GameHTTP
{
    /// <summary>
    /// Fetches a JSON text over HTTP; the callback gets the text, or null on failure, on the main
    /// loop.
    /// </summary>
    public static class WWWGetJsonTextHelper
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static void LoadJsonText(string url, Action<object> callback)
        {
            Task<string> request = Client.GetStringAsync(url);
            TimerCallback poll = null;
            poll = param =>
            {
                if (!request.IsCompleted)
                {
                    return;
                }
                Timers.inst.Remove(poll);
                callback(request.Status == TaskStatus.RanToCompletion ? request.Result : null);
            };
            Timers.inst.AddUpdate(poll);
        }
    }
}
