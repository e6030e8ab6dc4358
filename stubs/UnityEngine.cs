// Stand-in for the Unity engine (not rebuilt): the scene's objects and components, the lifecycle and frame loop
// that Unity's player runs (here Engine, which the host calls), and the engine services that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine;

public static class Engine
{
    public static List<GameObject> roots = new List<GameObject> ();
    internal static List<MonoBehaviour> starting = new List<MonoBehaviour> ();
    static List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>> ();

    // Unloads the scene: its objects are disabled and forgotten.
    public static void Clear ()
    {
        foreach (GameObject root in roots.ToArray ()) {
            root.SetActive (false);
        }
        roots.Clear ();
        starting.Clear ();
        routines.Clear ();
    }

    internal static void StartCoroutine (MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext ()) {
            routines.Add (new KeyValuePair<MonoBehaviour, IEnumerator> (owner, routine));
        }
    }

    internal static void StopCoroutines (MonoBehaviour owner)
    {
        routines.RemoveAll (routine => routine.Key == owner);
    }

    // One frame: Start of the newly enabled behaviours, then each coroutine goes on unless it waits for a WWW.
    public static void Frame ()
    {
        foreach (MonoBehaviour behaviour in starting.ToArray ()) {
            starting.Remove (behaviour);
            if (behaviour.gameObject.activeInHierarchy) {
                behaviour.started = true;
                Call (behaviour, "Start", null);
            }
        }
        foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in routines.ToArray ()) {
            WWW www = routine.Value.Current as WWW;
            if (!routine.Key.gameObject.activeInHierarchy || ((www == null || www.isDone) && !routine.Value.MoveNext ())) {
                routines.Remove (routine);
            }
        }
    }

    public static void RunFrames ()
    {
        do {
            Frame ();
            Thread.Sleep (routines.Count > 0 ? 1 : 0);
        } while (starting.Count > 0 || routines.Count > 0);
    }

    // Calls the component's method of that name, converting a text argument to its parameter's type.
    internal static bool Call (Component component, string methodName, object value)
    {
        MethodInfo method = component.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault (m => m.Name == methodName && m.GetParameters ().Length == (value == null ? 0 : 1));
        if (method == null) {
            return false;
        }
        Type type = value == null ? null : method.GetParameters ()[0].ParameterType;
        // Unity's SendMessage passes the argument as it is; converting here lets a text argument
        // reach an int, float or enum parameter.
        if (value is string && type != typeof(string)) {
            value = type.IsEnum ? Enum.Parse (type, (string)value) : Convert.ChangeType (value, type, CultureInfo.InvariantCulture);
        }
        method.Invoke (component, value == null ? null : new[] { value });
        return true;
    }
}

public class Transform
{
    public GameObject gameObject;
    Transform _parent;
    internal List<Transform> children = new List<Transform> ();

    // Detaching an object (parent null) takes it out of the scene.
    public Transform parent {
        get { return _parent; }
        // Nulling the parent also drops the object from the scene, unlike Unity, where it becomes
        // a root. Reparenting here runs no OnEnable or OnDisable when the new parent's activity
        // differs.
        set {
            if (_parent != null) {
                _parent.children.Remove (this);
            } else {
                Engine.roots.Remove (gameObject);
            }
            _parent = value;
            if (value != null) {
                value.children.Add (this);
            }
        }
    }

    public int childCount { get { return children.Count; } }

    public Transform GetChild (int index)
    {
        return children[index];
    }

    public Transform Find (string name)
    {
        // Matches direct children by name only, unlike Unity's Transform.Find, which also follows
        // a path such as "a/b".
        return children.FirstOrDefault (child => child.gameObject.name == name);
    }
}

public class GameObject
{
    public string name;
    public Transform transform;
    public bool activeSelf { get; private set; }
    List<Component> components = new List<Component> ();

    public GameObject (string name)
    {
        this.name = name;
        activeSelf = true;
        transform = new Transform { gameObject = this };
        Engine.roots.Add (this);
    }

    public string path { get { return (transform.parent == null ? "" : transform.parent.gameObject.path) + "/" + name; } }

    public bool activeInHierarchy {
        get { return activeSelf && (transform.parent == null ? Engine.roots.Contains (this) : transform.parent.gameObject.activeInHierarchy); }
    }

    IEnumerable<GameObject> Tree ()
    {
        return new[] { this }.Concat (transform.children.SelectMany (child => child.gameObject.Tree ()));
    }

    // By name at any depth, or by path from the root ("/UI Root/Camera"); active objects only.
    public static GameObject Find (string name)
    {
        return Engine.roots.SelectMany (root => root.Tree ())
            .FirstOrDefault (go => go.activeInHierarchy && (go.path == name || go.path.EndsWith ("/" + name)));
    }

    public static GameObject Instantiate (GameObject original)
    {
        GameObject go = new GameObject (original.name);
        go.activeSelf = false;
        foreach (Component component in original.components) {
            // The copy keeps the original's references, so a field pointing into the prefab still
            // points there; Unity redirects such references to the copies. Awoken and started are
            // copied too, so an awoken original's clone gets no Awake.
            Component copy = component.Clone ();
            copy.gameObject = go;
            go.components.Add (copy);
        }
        foreach (Transform child in original.transform.children) {
            Instantiate (child.gameObject).transform.parent = go.transform;
        }
        go.SetActive (original.activeSelf);
        return go;
    }

    public void SetActive (bool value)
    {
        bool wasActive = activeInHierarchy;
        activeSelf = value;
        if (activeInHierarchy != wasActive) {
            Activate (!wasActive);
        }
    }

    void Activate (bool on)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ()) {
            behaviour.Activate (on);
        }
        foreach (Transform child in transform.children.ToArray ()) {
            if (child.gameObject.activeSelf) {
                child.gameObject.Activate (on);
            }
        }
    }

    public T AddComponent<T> () where T : Component, new()
    {
        T component = new T ();
        component.gameObject = this;
        components.Add (component);
        if (activeInHierarchy && component is MonoBehaviour) {
            (component as MonoBehaviour).Activate (true);
        }
        return component;
    }

    public T GetComponent<T> ()
    {
        return components.OfType<T> ().FirstOrDefault ();
    }

    public T[] GetComponentsInChildren<T> ()
    {
        return Tree ().Where (go => go.activeInHierarchy).SelectMany (go => go.components).OfType<T> ().ToArray ();
    }

    public T GetComponentInChildren<T> ()
    {
        return GetComponentsInChildren<T> ().FirstOrDefault ();
    }

    public void SendMessage (string methodName, object value = null)
    {
        bool received = false;
        foreach (Component component in components.ToArray ()) {
            received |= Engine.Call (component, methodName, value);
        }
        if (!received) {
            Debug.LogError ("SendMessage " + methodName + " has no receiver!");
        }
    }
}

public class Component
{
    public GameObject gameObject;

    public T GetComponent<T> ()
    {
        return gameObject.GetComponent<T> ();
    }

    internal Component Clone ()
    {
        return (Component)MemberwiseClone ();
    }
}

public class MonoBehaviour : Component
{
    /// <summary>
    /// This is a plain field: changing it calls neither OnEnable nor OnDisable, unlike Unity's
    /// enabled property, which does.
    /// </summary>
    public bool enabled = true;
    internal bool awoken, started;

    // Awake on the first activation, then OnEnable (Start waits for the next frame), or OnDisable.
    internal void Activate (bool on)
    {
        if (on && !awoken) {
            awoken = true;
            Engine.Call (this, "Awake", null);
        }
        if (!enabled) {
            return;
        }
        Engine.Call (this, on ? "OnEnable" : "OnDisable", null);
        if (on && !started && !Engine.starting.Contains (this)) {
            Engine.starting.Add (this);
        }
    }

    public void StartCoroutine (IEnumerator routine)
    {
        Engine.StartCoroutine (this, routine);
    }

    public void StopAllCoroutines ()
    {
        Engine.StopCoroutines (this);
    }

    // Frees the texture's pixels, as Unity frees its native memory.
    public static void Destroy (Texture2D texture)
    {
        texture.pixels = null;
    }
}

[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    /// <summary>
    /// The type is ignored, so AddComponent adds nothing for it, unlike Unity, which adds the
    /// required component.
    /// </summary>
    public RequireComponent (Type type)
    {
    }
}

public class WaitForEndOfFrame
{
}

public static class Debug
{
    public static void Log (object message)
    {
        Console.WriteLine (message);
    }

    public static void LogError (object message)
    {
        Console.WriteLine (message);
    }
}

public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

public static class Application
{
    // Set by the host (the example), as Unity's player sets them.
    public static string dataPath;
    public static string persistentDataPath;
    /// <summary>
    /// This is fixed to a local network, unlike Unity, which reports the device's current
    /// connection.
    /// </summary>
    public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

    public static string streamingAssetsPath { get { return "file://" + dataPath + "/StreamingAssets"; } }

    public static void OpenURL (string url)
    {
        Debug.Log ("Application.OpenURL: " + url);
    }
}

public static class Time
{
    public static float realtimeSinceStartup { get { return (float)(DateTime.Now - Process.GetCurrentProcess ().StartTime).TotalSeconds; } }
}

// A phone in portrait.
public static class Screen
{
    public static int width = 720;
    public static int height = 1280;
}

// Kept as "key<TAB>value" lines in a file of the save folder.
public static class PlayerPrefs
{
    static string file { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

    static Dictionary<string, string> Load ()
    {
        return File.Exists (file) ? File.ReadAllLines (file).Select (line => line.Split ('\t', 2)).ToDictionary (pair => pair[0], pair => pair[1]) : new Dictionary<string, string> ();
    }

    public static int GetInt (string key, int defaultValue = 0)
    {
        string value;
        return Load ().TryGetValue (key, out value) ? int.Parse (value) : defaultValue;
    }

    public static void SetInt (string key, int value)
    {
        SetString (key, value.ToString ());
    }

    public static void SetString (string key, string value)
    {
        // Each set rewrites the whole file at once, unlike Unity, which keeps changes in memory
        // until PlayerPrefs.Save or quit.
        Dictionary<string, string> prefs = Load ();
        prefs[key] = value;
        File.WriteAllLines (file, prefs.Select (pair => pair.Key + "\t" + pair.Value));
    }
}

public class AudioClip
{
    public string name;
}

// The speaker: it logs the clip it plays.
public class AudioSource : Component
{
    public void PlayOneShot (AudioClip clip)
    {
        Debug.Log ("AudioSource. PlayOneShot: " + clip.name);
    }
}

public enum TextureFormat { RGB24, RGBA32 }

public struct Rect
{
    public float x, y, width, height;

    public Rect (float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

public class Texture
{
    public int width, height;
}

public class Texture2D : Texture
{
    internal byte[] pixels;
    int channels;

    public Texture2D (int width, int height, TextureFormat format, bool mipmap)
    {
        this.width = width;
        this.height = height;
        channels = format == TextureFormat.RGB24 ? 3 : 4;
        pixels = new byte[width * height * channels];
    }

    // The screen is blank (black): that is what the rectangle copies.
    public void ReadPixels (Rect source, int destX, int destY)
    {
        for (int y = 0; y < (int)source.height; y++) {
            Array.Clear (pixels, ((destY + y) * width + destX) * channels, (int)source.width * channels);
        }
    }

    /// <summary>
    /// This does nothing here; in Unity, Apply uploads the changed pixels to the graphics card.
    /// </summary>
    public void Apply ()
    {
    }

    public byte[] EncodeToPNG ()
    {
        MemoryStream png = new MemoryStream ();
        new StbImageWriteSharp.ImageWriter ().WritePng (pixels, width, height, (StbImageWriteSharp.ColorComponents)channels, png);
        return png.ToArray ();
    }
}

public class WWWForm
{
    internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
    internal Dictionary<string, byte[]> files = new Dictionary<string, byte[]> ();

    public void AddField (string fieldName, string value)
    {
        fields.Add (new KeyValuePair<string, string> (fieldName, value));
    }

    public void AddBinaryData (string fieldName, byte[] contents, string fileName)
    {
        AddField (fieldName, fileName);
        files[fieldName] = contents;
    }
}

// file:// reads the file; http(s) goes through .NET's HTTP client (http_proxy applies), a POST with the form's fields.
public class WWW
{
    static HttpClient client = new HttpClient ();
    Task loading;
    public byte[] bytes = new byte[0];
    public string error;

    public WWW (string url, WWWForm form = null)
    {
        loading = Task.Run (async () => {
            try {
                if (url.StartsWith ("file://")) {
                    bytes = File.ReadAllBytes (new Uri (url).LocalPath);
                    return;
                }
                // Only the text fields are sent, form-encoded, and AddBinaryData's bytes are
                // dropped; Unity sends such a form as multipart/form-data with the file.
                HttpResponseMessage response = form == null ? await client.GetAsync (url) : await client.PostAsync (url, new FormUrlEncodedContent (form.fields));
                bytes = await response.Content.ReadAsByteArrayAsync ();
                if (!response.IsSuccessStatusCode) {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                error = e.Message;
            }
        });
    }

    public bool isDone { get { return loading.IsCompleted; } }

    public string text { get { return Encoding.UTF8.GetString (bytes); } }

    public Texture2D texture {
        get {
            StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory (bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            return new Texture2D (image.Width, image.Height, TextureFormat.RGBA32, false) { pixels = image.Data };
        }
    }
}
