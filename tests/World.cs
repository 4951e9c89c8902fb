using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test, and short ways to make objects and set fields as a scene would.
/// </summary>
public abstract class World
{
    protected World()
    {
        Engine.Reset();
    }

    protected static GameObject Go(string name = "go", string tag = null, bool active = true)
    {
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Adds a script and gives each of its empty engine fields (objects, transforms, images, texts,
    /// audio, renderers, particles) a placeholder of its own named after the field.
    /// </summary>
    protected static T Wire<T>(string name = null) where T : Component, new()
    {
        var script = Go(name ?? typeof(T).Name).AddComponent<T>();
        foreach (var f in typeof(T).GetFields().Where(f => f.GetValue(script) == null))
            if (f.FieldType == typeof(GameObject)) f.SetValue(script, Go(f.Name));
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && !typeof(MonoBehaviour).IsAssignableFrom(f.FieldType))
                f.SetValue(script, f.FieldType == typeof(Transform) ? Go(f.Name).transform
                    : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(Go(f.Name), null));
        return script;
    }

    protected static T Add<T>(GameObject g) where T : Component, new() => g.GetComponent<T>() ?? g.AddComponent<T>();

    protected static GameObject Child(GameObject parent, string name = "child", bool active = true)
    {
        var g = Go(name, null, active);
        g.transform.SetParent(parent.transform);
        return g;
    }

    protected static void Level(int n) => Preferences.Instance.Level = n;

    /// <summary>
    /// The host's physics: sends a contact message with the other object's collider.
    /// </summary>
    protected static void Touch(Component who, GameObject other, string message = "OnTriggerEnter") =>
        who.gameObject.SendMessage(message, Add<BoxCollider>(other));

    /// <summary>
    /// A GameManager wired as the gameplay scene has it: panels, cameras, black screen, audio
    /// listener and a LevelManager with ten level roots.
    /// </summary>
    protected static GameManager Manager()
    {
        var gm = Wire<GameManager>();
        gm.pnLevelComplete.SetActive(false);
        gm.pnGameOver.SetActive(false);
        gm.pnPause.SetActive(false);
        gm.pnPleaseWait.SetActive(false);
        Go().AddComponent<AudioListener>();
        gm.levelManager = Go().AddComponent<LevelManager>();
        gm.levelManager.Levels = Enumerable.Range(1, 10).Select(i => Go("Level " + i)).ToArray();
        return gm;
    }
}
