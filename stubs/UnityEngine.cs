// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement, UnityEngine.Events):
// only the members the game's scripts call, and Engine, the loop that the example drives in the engine's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object counts as null, as in the engine.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destruction here is immediate and takes only a GameObject: a component throws
        /// InvalidCastException. Unity destroys just that component and defers destruction to the
        /// end of the frame.
        /// </summary>
        public static void Destroy(Object o) => ((GameObject)o).Kill();
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;
    }

    public class GameObject : Object
    {
        internal bool active = true, keep;
        internal readonly List<Component> components = new();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Awake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal void Kill()
        {
            foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// A plain field in this stub: moving a parent leaves its children where they are. In
        /// Unity, a child's world position follows its parent.
        /// </summary>
        public Vector3 position;
        internal readonly List<Transform> children = new();
        Transform up;

        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });

        // A message by name, private or public, as the engine sends it.
        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && this) Engine.Try(() => method.Invoke(this, args));
        }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = MathF.Sqrt(dx * dx + dy * dy + dz * dz), k = maxDistanceDelta / distance;
            return distance <= maxDistanceDelta ? target : new Vector3(current.x + dx * k, current.y + dy * k, current.z + dz * k);
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class HideInInspector : Attribute { }

    public static class Resources
    {
        // Reads the resource shipped with src/Resources, copied beside the program.
        public static Object Load(string path)
        {
            // Finds only a .txt file, returned as a TextAsset. Unity's Resources.Load loads any
            // asset type under a Resources folder.
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame counts as 1/60 second here, whatever time it really took. Unity's deltaTime
        /// is the measured, scaled length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.frameTime * timeScale;
    }

    public enum RuntimePlatform { Android }

    public enum SystemLanguage { English, French, Russian, Turkish, Unknown }

    public enum KeyCode { Escape }

    public static class Application
    {
        public static int loadedLevel;
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static SystemLanguage systemLanguage => CultureInfo.CurrentCulture.TwoLetterISOLanguageName switch
        {
            "en" => SystemLanguage.English,
            "tr" => SystemLanguage.Turkish,
            "fr" => SystemLanguage.French,
            "ru" => SystemLanguage.Russian,
            _ => SystemLanguage.Unknown,
        };

        public static void LoadLevel(int index) => Engine.pending = index;
        public static void LoadLevel(string name) => LoadLevel(Array.IndexOf(Engine.Scenes, name));
        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
    }

    public static class Input
    {
        public static KeyCode? held;
        /// <summary>
        /// True only during the frame after a key line, since Frame clears held at its end. Unity's
        /// GetKey stays true for every frame the key is held down.
        /// </summary>
        public static bool GetKey(KeyCode key) => held == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The player preferences, kept as JSON in a file between runs.
    public static class PlayerPrefs
    {
        public static string file = "playerprefs.json";
        internal static Dictionary<string, string> data;

        static Dictionary<string, string> Data => data ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new();

        public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key) => Data.TryGetValue(key, out var value) ? value : "";

        public static void SetString(string key, string value)
        {
            Data[key] = value;
            // Writes the file on every set in this stub. Unity keeps changes in memory and writes
            // them on quit or on PlayerPrefs.Save.
            File.WriteAllText(file, JsonSerializer.Serialize(Data));
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new();
        public void AddField(string fieldName, string value) => fields.Add(new(fieldName, value));
    }

    // Posts the form over HTTP and waits for the answer; an empty or failing address gives an empty text and an error.
    public class WWW
    {
        public readonly string text, error;

        /// <summary>
        /// Blocks until the answer or the 10-second timeout. Unity's WWW returns at once and fills
        /// in text and error once the request is done.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            try
            {
                using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                var answer = http.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                text = answer.Content.ReadAsStringAsync().Result;
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                text = "";
                error = e.Message;
            }
        }
    }

    // The engine's loop: scenes, messages, coroutines and frames, driven by the example program.
    public static class Engine
    {
        public static string[] Scenes;
        public static Action<int> Build;
        public const float frameTime = 1 / 60f;
        internal static readonly List<GameObject> objects = new();
        internal static int pending = -1, frame;
        static readonly List<Routine> routines = new();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
            public int frame;
        }

        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy).ToList();

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            pending = -1;
            Time.timeScale = 1;
            Input.held = null;
            PlayerPrefs.data = null;
            UnityEngine.Advertisements.Advertisement.ready = false;
            GoogleMobileAds.Api.BannerView.live.Clear();
        }

        // Replaces the scene: all but the objects kept across loads go, the scene's objects are laid out and awoken.
        public static void Load(int index, bool announce = false)
        {
            objects.Where(o => !o.keep).ToList().ForEach(o => o.Kill());
            routines.RemoveAll(r => !r.owner);
            Application.loadedLevel = index;
            Build(index);
            foreach (var o in Objects) Awake(o);
            if (announce) Behaviours().ForEach(b => b.Send("OnLevelWasLoaded", index));
        }

        public static void Frame()
        {
            frame++;
            if (pending >= 0)
            {
                var index = pending;
                pending = -1;
                Load(index, true);
            }
            var live = Behaviours();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            live.ForEach(b => b.Send("Update"));
            foreach (var r in routines.ToList())
            {
                if (r.frame == frame) continue;
                if (r.body.Current is WaitForSeconds && (r.wait -= Time.deltaTime) > 0) continue;
                routines.Remove(r);
                Step(r);
            }
            Input.held = null;
        }

        internal static void Awake(GameObject o)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                b.Send("Awake");
            }
        }

        internal static void Step(Routine r)
        {
            if (!r.owner) return;
            r.frame = frame;
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            r.wait = (r.body.Current as WaitForSeconds)?.seconds ?? 0;
            routines.Add(r);
        }

        // An exception in a handler or message is printed and play goes on, as in the engine's console.
        public static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }

        static List<MonoBehaviour> Behaviours() => Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = new(1, 1, 1);
    }

    public class Image : Component
    {
        public Color color = new(1, 1, 1);
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new() { buildIndex = Application.loadedLevel };
    }
}

namespace UnityEngine.Events
{
    // Imported by ADSManager, nothing of it used.
    public class UnityEvent { }
}
