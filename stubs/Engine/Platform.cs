// Stand-in for Unity's platform classes (UnityEngine): Time, Debug, Application, PlayerPrefs,
// Resources, WWW, the value types and the Android bridge. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// These are plain writable fields that change only when something assigns them, unlike
        /// Unity, where the engine advances these read-only values every frame.
        /// </summary>
        public static float time;
        public static float deltaTime;
        public static int frameCount;
    }

    public static class Debug
    {
        /// <summary>Traces go to standard error when UNITY_LOG is set; errors always do.</summary>
        public static bool traces = Environment.GetEnvironmentVariable("UNITY_LOG") != null;
        public static void Log(object pMessage) { if (traces) Console.Error.WriteLine(pMessage); }
        public static void LogWarning(object pMessage) { if (traces) Console.Error.WriteLine(pMessage); }
        public static void LogError(object pMessage) { Console.Error.WriteLine("Error: " + pMessage); }
        public static void LogException(Exception pException) { Console.Error.WriteLine("Exception: " + pException); }
    }

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(Engine.assetsPath, "StreamingAssets"); } }
        public static void LoadLevel(string pName) { Engine.loadLevel(pName); }
        /// <summary>
        /// Only logs a warning here; Unity's Application.Quit ends the player.
        /// </summary>
        public static void Quit() { Debug.LogWarning("Application.Quit"); }
    }

    public static class Resources
    {
        /// <summary>Resources/&lt;path&gt;.txt as a TextAsset; else a blank placeholder prefab.</summary>
        public static Object Load(string pPath)
        {
            string tFile = Path.Combine(Engine.assetsPath, "Resources", pPath + ".txt");
            if (File.Exists(tFile)) return new TextAsset(File.ReadAllText(tFile)) { name = Path.GetFileName(pPath) };
            // A path with no such file gives a placeholder here, whereas Unity's Resources.Load
            // returns null for a missing asset.
            return Engine.placeholder(pPath);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string mFilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        /// <summary>The file the preferences are kept in (a setting; tests use a temp file).</summary>
        public static string filePath { get { return mFilePath; } set { mFilePath = value; values = null; } }

        static Dictionary<string, string> all()
        {
            if (values == null)
                values = File.Exists(mFilePath) && new FileInfo(mFilePath).Length > 0 ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(mFilePath)) : new Dictionary<string, string>();
            return values;
        }

        /// <summary>
        /// Each set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save or a normal quit.
        /// </summary>
        static void set(string pKey, string pValue) { all()[pKey] = pValue; Save(); }
        public static void Save() { File.WriteAllText(mFilePath, JsonSerializer.Serialize(all())); }
        public static void SetInt(string pKey, int pValue) { set(pKey, pValue.ToString()); }
        public static void SetString(string pKey, string pValue) { set(pKey, pValue); }
        /// <summary>
        /// A value stored with SetString still reads as an int here when it parses, whereas Unity's
        /// GetInt returns the default for a key that holds a string.
        /// </summary>
        public static int GetInt(string pKey, int pDefault = 0) { return all().TryGetValue(pKey, out string t) && int.TryParse(t, out int v) ? v : pDefault; }
        public static string GetString(string pKey, string pDefault = "") { return all().TryGetValue(pKey, out string t) ? t : pDefault; }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string pName, string pValue) { fields.Add(new KeyValuePair<string, string>(pName, pValue ?? string.Empty)); }
        public void AddField(string pName, int pValue) { AddField(pName, pValue.ToString()); }
    }

    /// <summary>Real HTTP: a form is posted as fields, no form is a GET; a plain path reads the file.</summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        volatile bool mDone;
        public string url { get; private set; }
        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        public bool isDone { get { return mDone; } }

        public WWW(string pUrl) : this(pUrl, null) { }
        public WWW(string pUrl, WWWForm pForm)
        {
            url = pUrl;
            if (!pUrl.Contains("://") || pUrl.StartsWith("file://"))
            {
                string tPath = pUrl.StartsWith("file://") ? new Uri(pUrl).LocalPath : pUrl;
                try { text = File.ReadAllText(tPath); } catch (Exception e) { error = e.Message; }
                mDone = true;
                return;
            }
            UriBuilder tUri = new UriBuilder(pUrl);
            // Hosts listed in Engine.hosts are redirected to another host and optional port, which
            // Unity's WWW never does.
            if (Engine.hosts.TryGetValue(tUri.Host, out string tTarget))
            {
                string[] tParts = tTarget.Split(':');
                tUri.Host = tParts[0];
                if (tParts.Length > 1) tUri.Port = int.Parse(tParts[1]);
            }
            Interlocked.Increment(ref Engine.requestsInFlight);
            HttpContent tBody = pForm == null ? null : new FormUrlEncodedContent(pForm.fields);
            HttpRequestMessage tRequest = new HttpRequestMessage(pForm == null ? HttpMethod.Get : HttpMethod.Post, tUri.Uri) { Content = tBody };
            client.SendAsync(tRequest).ContinueWith(t =>
            {
                try
                {
                    HttpResponseMessage tResponse = t.Result;
                    text = tResponse.Content.ReadAsStringAsync().Result;
                    if (!tResponse.IsSuccessStatusCode) error = (int)tResponse.StatusCode + " " + tResponse.ReasonPhrase;
                }
                catch (Exception e) { error = (e.InnerException ?? e).Message; }
                Interlocked.Decrement(ref Engine.requestsInFlight);
                mDone = true;
            });
        }

        /// <summary>
        /// Does nothing, so a pending request keeps running, unlike Unity, whose Dispose aborts it.
        /// </summary>
        public void Dispose() { }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float pR, float pG, float pB, float pA = 1f) { r = pR; g = pG; b = pB; a = pA; }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f); } }
        public static Color operator *(Color pColor, float pFactor) { return new Color(pColor.r * pFactor, pColor.g * pFactor, pColor.b * pFactor, pColor.a * pFactor); }
        /// <summary>
        /// Compares all four components exactly, whereas Unity's Color == treats nearly equal
        /// colors as equal.
        /// </summary>
        public static bool operator ==(Color pA, Color pB) { return pA.Equals(pB); }
        public static bool operator !=(Color pA, Color pB) { return !pA.Equals(pB); }
        public override bool Equals(object pOther) { return pOther is Color c && c.r == r && c.g == g && c.b == b && c.a == a; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float pX, float pY) { x = pX; y = pY; }
        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; }
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        /// <summary>
        /// Compares exactly, whereas Unity's Vector3 == allows a tiny difference.
        /// </summary>
        public static bool operator ==(Vector3 pA, Vector3 pB) { return pA.Equals(pB); }
        public static bool operator !=(Vector3 pA, Vector3 pB) { return !pA.Equals(pB); }
        public override bool Equals(object pOther) { return pOther is Vector3 v && v.x == x && v.y == y && v.z == z; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1f }; } }
    }

    public static class Mathf
    {
        public static int FloorToInt(float pValue) { return (int)Math.Floor(pValue); }
        public static int RoundToInt(float pValue) { return (int)Math.Round(pValue, MidpointRounding.ToEven); }
        public static float Clamp01(float pValue) { return Math.Clamp(pValue, 0f, 1f); }
        public static float Lerp(float pA, float pB, float pT) { return pA + (pB - pA) * Clamp01(pT); }
        public static int Clamp(int pValue, int pMin, int pMax) { return Math.Clamp(pValue, pMin, pMax); }
        public static int Max(int pA, int pB) { return Math.Max(pA, pB); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int pMin, int pMax) { return pMax <= pMin ? pMin : random.Next(pMin, pMax); }
        public static float Range(float pMin, float pMax) { return pMin + (float)random.NextDouble() * (pMax - pMin); }
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public static class SystemInfo
    {
        /// <summary>A setting (UNITY_DEVICE_ID); by default a stable id made from the machine name.</summary>
        public static string deviceUniqueIdentifier = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID")
            ?? "dev" + ((uint)Environment.MachineName.Aggregate(17, (h, c) => h * 31 + c)).ToString("x8");
        /// <summary>
        /// A fixed text, not the model that Unity reads from the device.
        /// </summary>
        public static string deviceModel = "Stand-in device";
        public static string operatingSystem = Environment.OSVersion.ToString();
    }

    #region Android bridge

    /// <summary>A Java object. Calls go nowhere, except through the activity the host set.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject() { }
        public AndroidJavaObject(string pClassName, params object[] pArgs) { }
        public virtual void Call(string pMethod, params object[] pArgs) { Debug.LogWarning("Java call " + pMethod); }
        public virtual T GetStatic<T>(string pField) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>What UnityPlayer.currentActivity returns: the channel SDK's activity, set by the host.</summary>
        public static AndroidJavaObject currentActivity;
        public AndroidJavaClass(string pClassName) { }
        public override T GetStatic<T>(string pField) { return pField == "currentActivity" ? (T)(object)currentActivity : default(T); }
    }

    /// <summary>Java's UnityPlayer.UnitySendMessage: delivered on the next frame as SendMessage.</summary>
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string pObject, string pMethod, string pMessage)
        {
            Engine.post(() =>
            {
                GameObject tTarget = GameObject.Find(pObject);
                if (tTarget == null) Debug.LogError("UnitySendMessage: no object " + pObject);
                else tTarget.SendMessage(pMethod, pMessage);
            });
        }
    }

    #endregion
}
