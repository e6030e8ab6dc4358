// Stand-in for NGUI, the UI kit on the engine: the widgets hold their values; laying out and drawing them belong to
// the renderer and are not rebuilt.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UIGrid : MonoBehaviour
{
    public void Reposition ()
    {
    }
}

public class UIScrollBar : MonoBehaviour
{
    public float value;
}

// A click reaches the object as the message OnClick.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate (GameObject go);

    public VoidDelegate onClick;

    void OnClick ()
    {
        if (onClick != null) {
            onClick (gameObject);
        }
    }

    public static UIEventListener Get (GameObject go)
    {
        return go.GetComponent<UIEventListener> () ?? go.AddComponent<UIEventListener> ();
    }
}

public static class NGUITools
{
    public static GameObject AddChild (GameObject parent, GameObject prefab)
    {
        GameObject go = GameObject.Instantiate (prefab);
        go.transform.parent = parent.transform;
        return go;
    }

    public static void Destroy (GameObject obj)
    {
        obj.transform.parent = null;
    }
}

// The table is Resources/Localization.txt: a header "KEY,<language>,..." and a line a key.
public static class Localization
{
    static string current;
    static Dictionary<string, string> texts = new Dictionary<string, string> ();

    public static string language {
        get { return current; }
        set {
            current = value;
            string[][] rows = File.ReadAllLines (Path.Combine (Application.dataPath, "Resources", "Localization.txt")).Select (line => line.Split (',')).ToArray ();
            int column = System.Array.IndexOf (rows[0], value);
            texts = rows.Skip (1).ToDictionary (row => row[0], row => row[column]);
        }
    }

    public static string Get (string key)
    {
        string text;
        return texts.TryGetValue (key, out text) ? text : key;
    }
}
