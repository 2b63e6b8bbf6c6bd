// Stand-in for the Unity engine's (UnityEngine) services that the game's scripts call, which can't be had here:
// time, input, saved prefs, logging, materials, colliders and ray casts, sound, the web and the scene's name. There is
// no renderer, sound or device: what they would show, play or do is kept as state or logged to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Game time, advanced a fixed step a frame by the frame loop, not the wall clock.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920, sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    /// <summary>Saved values, kept in a file so that they last to the next start.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, int> Saved() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Saved().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> saved = Saved();
            saved[key] = value;
            File.WriteAllLines(path, saved.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public enum KeyCode
    {
        A, D, S, W
    }

    /// <summary>The host sets a key press or a pointer button for one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static KeyCode? keyDown;
        public static bool mouseButtonDown, mouseButtonUp;

        public static bool GetKeyDown(KeyCode key) => keyDown == key;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public class ScriptableObject : Object
    {
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            properties = new Dictionary<string, object>(source.properties);
        }

        public void SetColor(string name, Color value) => properties[name] = value;

        public void SetVector(string name, Vector4 value) => properties[name] = value;
    }

    public class Renderer : Component
    {
        Material own;
        public Material sharedMaterial;

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get => own ??= sharedMaterial = new Material(sharedMaterial);
            set
            {
                sharedMaterial = value;
                own = null;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;

        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled, non-trigger box collider of an active object along the ray, faces included; a box that
        /// holds the ray's start is not hit. Triggers stay out of queries, as the game's physics settings have it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (BoxCollider box in Engine.Active<BoxCollider>().Where(box => box.enabled && !box.isTrigger))
            {
                Vector3 scale = box.transform.lossyScale;
                Vector3 centre = box.transform.position + Vector3.Scale(box.center, scale), half = Vector3.Scale(box.size, scale) / 2;
                float enter = 0, exit = nearest;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float offset = origin[axis] - centre[axis], extent = Math.Abs(half[axis]), step = direction[axis];
                    inside &= Math.Abs(offset) < extent;
                    if (step == 0)
                    {
                        if (Math.Abs(offset) > extent)
                            exit = -1;
                        continue;
                    }
                    float near = (-extent - offset) / step, far = (extent - offset) / step;
                    enter = Math.Max(enter, Math.Min(near, far));
                    exit = Math.Min(exit, Math.Max(near, far));
                }
                if (!inside && enter <= exit)
                {
                    nearest = enter;
                    hitInfo.transform = box.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>A real HTTP GET of its URL; a coroutine that yields it waits until it is done.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task download;
        byte[] bytes = new byte[0];

        public WWW(string url) => download = Download(url);

        async Task Download(string url)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone => download.IsCompleted;

        public string error { get; private set; }

        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture => new Texture2D(bytes);

        /// <summary>Nothing native is held here to free.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>Holds the downloaded bytes: nothing is decoded, as there is no renderer.</summary>
    public class Texture2D : Object
    {
        readonly byte[] data;

        internal Texture2D(byte[] data) => this.data = data;

        public byte[] GetRawTextureData() => data;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Debug.Log("AudioSource.Play " + clip.name);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.Networking
{
}
