// Stand-in for Unity's WWW: a real download, http through HttpClient and file:// from disk, with
// text, bytes and error; a coroutine that yields it resumes once it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : YieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task download;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url)
        {
            this.url = url;
            download = Task.Run(() => Fetch(url));
        }

        public string url { get; private set; }

        void Fetch(string address)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                using (HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                }
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
        }

        internal void WaitDone()
        {
            download.Wait();
        }

        /// <summary>
        /// Blocks until the download finishes. Unity's WWW does not wait when a property is read
        /// before the download is done.
        /// </summary>
        public string error { get { WaitDone(); return failure; } }

        public byte[] bytes { get { WaitDone(); return data; } }

        public string text { get { WaitDone(); return Encoding.UTF8.GetString(data); } }
    }
}
