// Stand-in for Unity's UnityEngine.WWW: downloads http, https and file URLs in the background; a
// coroutine yielding it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task task;

        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(() => Download(url));
        }

        private async Task Download(string address)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    bytes = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                HttpResponseMessage response = await client.GetAsync(uri);
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    return;
                }
                bytes = await response.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity's Dispose aborts a download that is still
        /// running.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
