// Stand-in of the Unity engine: not the engine, only the members that src/ uses, so that the game's scripts
// run on .NET. GameObjects and their behaviours (Awake when added, Start once before the first Update, Update
// each frame while active), the frame loop that the start and the tests drive (Engine.Frame), Invoke,
// coroutines, PlayerPrefs kept in a file, and what a player would see or hear, written to Engine.Seen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        static readonly Queue<Action> actions = new Queue<Action>();
        static float time;

        /// <summary>What the player saw or heard since the start read it last: sounds, animations, banner, ads, URLs.</summary>
        public static readonly List<string> Seen = new List<string>();

        /// <summary>Invokes, coroutines or game-thread actions still wait.</summary>
        public static bool Busy => invokes.Count > 0 || coroutines.Count > 0 || actions.Count > 0;

        internal static void Add(GameObject gameObject) => objects.Add(gameObject);
        internal static void Invoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, time + delay));
        internal static void RunOnGameThread(Action action) => actions.Enqueue(action);

        internal static void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add(routine);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            var behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
                Call(behaviour, "Update");
            while (actions.Count > 0)
                actions.Dequeue()();
            foreach (var due in invokes.Where(i => i.at <= time).ToList())
            {
                invokes.Remove(due);
                Call(due.target, due.method);
            }
            // A yielded WWW holds the routine until it is done; any other yielded value, a nested
            // IEnumerator included, waits just one frame, whereas Unity runs a nested routine to
            // its end first.
            foreach (var routine in coroutines.ToList())
                if (!(routine.Current is WWW www && !www.isDone) && !routine.MoveNext())
                    coroutines.Remove(routine);
        }

        /// <summary>Runs frames of a fixed length for that much game time.</summary>
        public static void Run(float seconds, float frameTime = 0.02f)
        {
            for (float t = 0; t < seconds; t += frameTime)
                Frame(frameTime);
        }

        /// <summary>Unloads everything, for a new start in the same process.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            actions.Clear();
            Seen.Clear();
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.Reset();
            GoogleMobileAds.Api.MobileAds.Reset();
            Advertisements.Advertisement.Ready = true;
        }

        internal static void Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// This is only a null test; in Unity a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object exists) => exists != null;

        /// <summary>No scene is ever unloaded here, so every object already survives a load.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake runs as soon as the component is added, even on an inactive object, where
            // Unity waits until the object is activated.
            Engine.Call(component, "Awake");
            return component;
        }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable runs, and with no hierarchy no child
        /// follows, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Nothing reads this field, so a disabled behaviour still gets Start and Update each
        /// frame, which Unity skips.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum TextureFormat { ETC2_RGBA8 }

    public class Texture2D : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture };
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Engine.Seen.Add("sound " + clip.name);
    }

    public class Animation : Behaviour
    {
        public void Play() => Engine.Seen.Add("animation " + gameObject.name);
    }

    public class Animator : Behaviour
    {
        public void Rebind() => Engine.Seen.Add("animation " + gameObject.name);
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Application
    {
        public static string identifier = "com.example.mathquiz";
        public static void OpenURL(string url) => Engine.Seen.Add("url " + url);
    }

    /// <summary>Kept in the file that PLAYERPREFS names (playerprefs.json by default), so values outlast a run.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json";

        static Dictionary<string, string> Read() =>
            File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        static void Write(string key, string value)
        {
            var values = Read();
            values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        /// <summary>
        /// A key holding text that is not a number throws in int.Parse here, where Unity's GetInt
        /// gives the default for a key stored as a string.
        /// </summary>
        public static int GetInt(string key) => Read().TryGetValue(key, out var value) ? int.Parse(value) : 0;
        public static string GetString(string key) => Read().TryGetValue(key, out var value) ? value : "";
        public static void SetInt(string key, int value) => Write(key, value.ToString());
        public static void SetString(string key, string value) => Write(key, value);
    }

    public static class Social
    {
        /// <summary>
        /// This is null until a platform is activated, so the members below throw before that;
        /// Unity supplies a default platform.
        /// </summary>
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

// src/ names these two only in a using.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
    }
}
