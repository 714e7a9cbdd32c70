// Stand-in for Unity's assets, sound, animation, camera, application, WWW and Android bridge
// (UnityEngine). Sounds and Java calls are printed, one line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Host side: a prefab that the scripts load by path.</summary>
        public static void Add(string path, GameObject prefab) { prefabs[path] = Engine.Asset(prefab); }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return prefabs.TryGetValue(path, out GameObject go) ? (T)(Object)go : null;
            string dir = Path.Combine(root, Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : (T)Make(typeof(T), file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Directory.GetFiles(Path.Combine(root, path)).OrderBy(f => f).Select(f => Make(typeof(T), f)).OfType<T>().ToArray();
        }

        static Object Make(Type type, string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(TextAsset)) return new TextAsset { name = name, text = File.ReadAllText(file) };
            if (type == typeof(Sprite) && file.EndsWith(".png")) return new Sprite { name = name };
            if (type != typeof(AudioClip) || !file.EndsWith(".wav")) return null;
            byte[] b = File.ReadAllBytes(file);
            int byteRate = BitConverter.ToInt32(b, 28), pos = 12;
            while (pos + 8 <= b.Length && System.Text.Encoding.ASCII.GetString(b, pos, 4) != "data") pos += 8 + BitConverter.ToInt32(b, pos + 4);
            return new AudioClip { name = name, length = (float)BitConverter.ToInt32(b, pos + 4) / byteRate };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        void Show(string what) { Console.WriteLine("[sound] " + what + " " + (clip == null ? "(no clip)" : clip.name)); }
        public void Play() { isPlaying = true; Show("play"); }
        public void Stop() { isPlaying = false; Show("stop"); }
        public void Pause() { isPlaying = false; Show("pause"); }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<string> triggers = new List<string>();
        public float speed = 1;
        /// <summary>The length of the clips, as the scene gives it.</summary>
        public float clipLength = 1;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { length = clipLength }; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 1;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && !o.isAsset);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        static float Focal { get { return Screen.height / 2f / Mathf.Tan(30 * Mathf.Deg2Rad); } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 d = new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, Focal);
            return new Ray(transform.position, transform.rotation * d);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(Screen.width / 2f + d.x * Focal / d.z, Screen.height / 2f + d.y * Focal / d.z, d.z);
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = ".";
        public static string bundleIdentifier = "com.example.runner";
        public static bool quit;

        public static void Quit()
        {
            quit = true;
            Console.WriteLine("[app] quit");
        }
    }

    public class WWW
    {
        Task task;
        public string text, error;

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
            foreach (var h in headers)
            {
                if (h.Key == "Content-Type") request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            task = Send(request);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = await client.SendAsync(request);
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return task.IsCompleted; } }
        internal void Wait() { task.Wait(); }
    }

    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void CallStatic(string method, params object[] args)
        {
            Console.WriteLine("[android] " + className + "." + method + "(" + string.Join(", ", args) + ")");
        }

        public T GetStatic<T>(string field) where T : AndroidJavaObject
        {
            return (T)(object)new AndroidJavaObject(className + "." + field);
        }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
