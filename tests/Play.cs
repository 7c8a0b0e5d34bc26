using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Tests share the engine's global state: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's own host on a scene, with saves in a fresh file.
public abstract class Play
{
    protected Play()
    {
        // xUnit makes a new instance for each test, so each test starts with this file emptied.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "platformer-tests", "playerprefs.txt");
        PlayerPrefs.DeleteAll();
    }

    protected static string Start(string scene, bool handheld = false) => Host.Start(scene, handheld);
    protected static string Run(string line) => Host.Run(line);
    // Any object of the scene by name, active or not.
    protected static GameObject Obj(string name) => Engine.objects.LastOrDefault(g => g.name == name);
    /// <summary>
    /// Counts only active root objects; a count that must take in inactive ones reads
    /// Engine.objects directly.
    /// </summary>
    protected static int Count(string name) => Engine.objects.Count(g => g.name == name && g.activeInHierarchy && g.transform.parent == null);
    protected static Player Player => Obj("Player").GetComponent<Player>();
    protected static Vector3 PlayerAt => Obj("Player").transform.position;
    protected static Animator Anim(string name) => Obj(name).GetComponent<Animator>();
    protected static AudioSource[] Sounds(string name) => Obj(name).GetComponents<AudioSource>();
    protected static string Items => Obj("ItemCount").GetComponent<UnityEngine.UI.Text>().text;
    protected static void Place(string name, float x, float y) => Obj(name).transform.position = new Vector3(x, y, 0);
}
