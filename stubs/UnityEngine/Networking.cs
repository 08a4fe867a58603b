// Stand-in for Unity's UnityEngine.Networking asset-bundle requests (local files read at once).
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        internal AssetBundle bundle;
        public string url { get; }
        public Result result { get; private set; }
        public string error { get; private set; }

        internal UnityWebRequest(string url) => this.url = url;

        /// <summary>
        /// Reads the local file as text and finishes before returning, whereas Unity downloads
        /// asynchronously and parses binary bundle data.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (File.Exists(url))
            {
                bundle = new AssetBundle(File.ReadAllText(url));
                result = Result.Success;
            }
            else
            {
                result = Result.ConnectionError;
                error = "Cannot open file: " + url;
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation
    {
        public UnityWebRequest webRequest { get; }
        public bool isDone => webRequest.result != UnityWebRequest.Result.InProgress;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) => webRequest = request;
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerAssetBundle
    {
        public static AssetBundle GetContent(UnityWebRequest www) => www.bundle;
    }
}
