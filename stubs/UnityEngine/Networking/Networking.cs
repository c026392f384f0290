// Stand-in for UnityEngine.Networking (UnityWebRequest, DownloadHandler) and UnityEngine.WWW (the
// Unity engine is not available here): the phone is offline. A request completes on the next
// frame (so that `completed +=` after SendWebRequest still fires and `yield return` waits a
// frame) with a network error, unless a test has a server answer.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>The answers waiting for the next frame (after Update).</summary>
    internal static class Offline
    {
        const string NoNetwork = "Cannot resolve destination host";
        static readonly List<(int frame, Action complete)> waiting = new List<(int, Action)>();
        internal static string answer;

        static Offline()
        {
            EngineLoop.onUpdate += Tick;
            EngineLoop.onReset += () => { waiting.Clear(); answer = null; };
        }

        internal static void NextFrame(Action action) { waiting.Add((Time.frameCount, action)); }

        /// <summary>Answers on the next frame: no data and the network error, or the test's answer.</summary>
        internal static void Fetch(string url, Action<byte[], string> done)
        {
            string body = answer;
            NextFrame(() => { if (body == null) done(null, NoNetwork); else done(Encoding.UTF8.GetBytes(body), null); });
        }

        static void Tick()
        {
            foreach (var w in waiting.ToArray())
            {
                if (w.frame >= Time.frameCount) continue;
                waiting.Remove(w);
                try { w.complete(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public class DownloadHandler
    {
        internal byte[] m_Data;

        /// <summary>The received bytes as UTF-8; "" when nothing was received.</summary>
        public string text { get { return m_Data == null ? "" : Encoding.UTF8.GetString(m_Data); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        readonly string m_Url;
        long m_ResponseCode;

        public UnityWebRequest(string url) { m_Url = url; }

        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return m_ResponseCode >= 400; } }

        /// <summary>Not a Unity API: until the next launch, a server answers each request: status 200 and this body.</summary>
        public static void AnswerForTests(string body) { Offline.answer = body; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Offline.Fetch(m_Url, (data, failure) =>
            {
                if (failure != null)
                {
                    isNetworkError = true;
                    error = failure;
                }
                else
                {
                    m_ResponseCode = 200;
                    if (downloadHandler != null) downloadHandler.m_Data = data;
                }
                operation.Complete();
            });
            return operation;
        }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    /// <summary>The old request object; yielding it waits until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        bool m_Done;

        public WWW(string url)
        {
            Networking.Offline.Fetch(url, (data, failure) =>
            {
                error = failure;
                m_Done = true;
            });
        }

        public string error { get; private set; }
        public override bool keepWaiting { get { return !m_Done; } }

        public void Dispose() { }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2, TooManyItems = 3, SizeLimitReached = 4, TooManyRequests = 5, InvalidData = 6, UnsupportedPlatform = 7 }

    /// <summary>Custom events are recorded and printed; nothing is sent.</summary>
    public static class Analytics
    {
        static readonly List<(string name, IDictionary<string, object> data)> sent = new List<(string, IDictionary<string, object>)>();

        static Analytics() { EngineLoop.onReset += sent.Clear; }

        /// <summary>Not a Unity API: the custom events recorded since the launch, oldest first.</summary>
        public static IReadOnlyList<(string name, IDictionary<string, object> data)> recordedEvents { get { return sent; } }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            sent.Add((customEventName, copy));
            var parts = new List<string>();
            foreach (var pair in copy) parts.Add(pair.Key + "=" + pair.Value);
            Console.WriteLine("[Analytics] " + customEventName + " {" + string.Join(", ", parts) + "}");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult FlushEvents() { return AnalyticsResult.Ok; }
    }
}

namespace UnityEngine.CrashReportHandler
{
    public static class CrashReportHandler
    {
        public static uint logBufferSize = 10;

        static CrashReportHandler() { EngineLoop.onReset += () => logBufferSize = 10; }
    }
}
