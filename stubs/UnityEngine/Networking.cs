// Stand-in for the Unity engine's UnityEngine.Networking requests, for local audio files only:
// a missing file gives ProtocolError, one that does not decode DataProcessingError.
using System;
using System.IO;

namespace UnityEngine.Networking {
    public class UnityWebRequest : IDisposable {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        readonly string path;
        internal AudioClip clip;
        public Result result { get; private set; }
        internal UnityWebRequest(string uri) {
            path = uri.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(uri).LocalPath : uri;
        }
        public UnityWebRequestAsyncOperation SendWebRequest() {
            if (!File.Exists(path)) {
                result = Result.ProtocolError;
            } else {
                try {
                    clip = AudioClip.Load(path);
                    result = Result.Success;
                } catch (Exception) {
                    result = Result.DataProcessingError;
                }
            }
            // The request finishes inside this call, so isDone is true at once. In Unity the
            // request completes over later frames.
            return new UnityWebRequestAsyncOperation { isDone = true };
        }
        public void Dispose() { }
    }
    public class UnityWebRequestAsyncOperation : AsyncOperation { }
    public static class UnityWebRequestMultimedia {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) { return new UnityWebRequest(uri); }
    }
    public class DownloadHandlerAudioClip {
        public static AudioClip GetContent(UnityWebRequest www) { return www.clip; }
    }
}
