// Stand-in for UnityEngine.SceneManagement, AsyncOperation, WWW, AssetBundle, Caching and JsonUtility.
// Scenes are builders the host registers by name; WWW fetches over HTTP; a bundle yields the objects the host
// registered under an asset name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        internal static Scene loading = new Scene { buildIndex = -1 };
        static readonly List<Func<bool>> pending = new List<Func<bool>>();

        static SceneManager()
        {
            Engine.frameUpdate += dt => { foreach (var p in pending.ToArray()) if (p()) pending.Remove(p); };
            Engine.reset += () => { pending.Clear(); loaded.Clear(); registered.Clear(); };
        }

        /// <summary>Host: registers a scene by name as the code that builds its objects.</summary>
        public static void Register(string name, Action build)
        {
            registered.RemoveAll(p => p.Key == name);
            registered.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetSceneAt(int index) { return loaded[index]; }

        static Scene Activate(string name)
        {
            int index = registered.FindIndex(p => p.Key == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not registered");
            // buildIndex is the scene's position in the registration list, not an index from
            // Unity's build settings.
            var scene = new Scene { buildIndex = index, name = name };
            Scene outer = loading;
            loading = scene;
            try { Engine.Build(registered[index].Value); }
            finally { loading = outer; }
            loaded.Add(scene);
            Time.LevelLoaded();
            return scene;
        }

        /// <summary>
        /// Builds the scene at once and unloads nothing; Unity's LoadScene defaults to single mode,
        /// which unloads the loaded scenes, and completes on the next frame.
        /// </summary>
        public static void LoadScene(string name) { Activate(name); }

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            if (registered.FindIndex(p => p.Key == name) < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add(() =>
            {
                op.progress = 0.9f;
                if (!op.allowSceneActivation) return false;
                if (mode == LoadSceneMode.Single) foreach (Scene s in loaded.ToArray()) Unload(s.buildIndex);
                Activate(name);
                op.Finish();
                return true;
            });
            return op;
        }

        static void Unload(int buildIndex)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go && go.transform.parent == null && go.scene.buildIndex == buildIndex && loaded.Contains(go.scene)) Object.Destroy(go);
            loaded.RemoveAll(s => s.buildIndex == buildIndex);
        }

        public static AsyncOperation UnloadSceneAsync(int buildIndex)
        {
            var op = new AsyncOperation();
            pending.Add(() => { Unload(buildIndex); op.Finish(); return true; });
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; private set; }
        internal void Finish() { progress = 1f; isDone = true; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundle : Object
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static AssetBundle() { Engine.reset += assets.Clear; }

        /// <summary>Host: what a downloaded bundle holds under an asset name (Unity's bundle format is not rebuilt).</summary>
        public static void Register(string assetName, Object asset) { assets[assetName] = asset; }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest();
            if (assets.TryGetValue(name, out Object asset) && type.IsInstanceOfType(asset)) request.asset = asset;
            request.Finish();
            return request;
        }
        /// <summary>
        /// Does nothing, unlike Unity, where passing true also destroys the objects loaded from the
        /// bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public static class Caching
    {
        /// <summary>
        /// Clears nothing and always reports success.
        /// </summary>
        public static bool CleanCache() { return true; }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> task;
        string failure;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    return await response.Content.ReadAsByteArrayAsync();
                }
                catch (Exception e) { failure = e.Message; return new byte[0]; }
            });
        }

        /// <summary>
        /// version and crc are ignored and nothing is cached, so each call downloads again.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? task.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return isDone && failure == null ? new AssetBundle { name = url } : null; } }
        public void Dispose() { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json also fills public settable properties and skips private fields, whereas
        /// Unity's JsonUtility fills only serializable fields, including private ones marked
        /// SerializeField.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        /// <summary>Every event posted, kept for the host.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            // receiptPurchaseData and signature are dropped, and the event is recorded rather than
            // sent.
            return CustomEvent("Transaction", new Dictionary<string, object> { { "productId", productId }, { "amount", amount }, { "currency", currency } });
        }
    }
}
