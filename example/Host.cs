/*
 * Runs the game headless from text commands. Start clears the engine, installs a scene builder
 * that counts loads, registers prefabs and the music object, queues the first scene and steps once
 * so that scene gets built. Run reads one line as one of two things: a button click, which calls
 * matching public methods by reflection and then steps one frame, or keys held over a number of
 * frames. Every call ends with Status, which lists the scene, frame, player and UI text, then only
 * what changed since the previous Status: objects that appeared or went, URLs opened, ads shown
 * and a quit. The static fields carry that comparison from one call to the next, so Start must
 * come first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// The engine's host part: starts the game on a scene, holds typed keys, presses buttons, runs frames
// and tells what is on screen.
public static class Host
{
    /// <summary>
    /// Active objects seen by the previous Status call, compared with the current set to report
    /// what appeared or went.
    /// </summary>
    static HashSet<GameObject> shown = new HashSet<GameObject>();
    /// <summary>
    /// loads counts scene builds; the *Shown fields hold what the previous Status already reported,
    /// so each report names only news.
    /// </summary>
    static int loads, loadsShown, urlsShown, adsShown;

    public static string Start(string scene = "GamePlay", bool handheld = false)
    {
        Engine.Reset();
        SystemInfo.deviceType = handheld ? DeviceType.Handheld : DeviceType.Desktop;
        // Wrapping the builder makes every level load bump loads, which Status uses to skip the
        // object diff across a rebuild.
        Engine.sceneBuilder = name => { loads++; Scenes.Build(name); };
        Scenes.RegisterPrefabs();
        Scenes.MakeBGM();
        Application.LoadLevel(scene);
        // loadsShown of -1 never equals loads, so the first Status after Start lists no appeared
        // or gone objects and only records the starting set.
        loadsShown = -1; urlsShown = adsShown = 0;
        // LoadLevel only queues the name, and Engine.Step performs the load at the end of the
        // frame, so this step builds the scene.
        Engine.Step();
        return Status();
    }

    // "[keys…] [frames]" holds the keys for that many frames; "click <object> <method> [arguments…]" presses a button.
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return Status();
        if (words[0] == "click")
        {
            var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
            if (target == null) return Status() + " (no active object " + (words.Length > 1 ? words[1] : "") + ")";
            if (words.Length < 3) return Status() + " (no method given for " + words[1] + ")";
            Click(target, words[2], words.Skip(3).ToArray());
            Engine.Step();
            return Status();
        }
        // A trailing integer is the frame count: "d a 10" holds d and a for ten frames, "w" holds
        // w for one, and "10" holds nothing for ten.
        bool counted = int.TryParse(words[^1], out var frames);
        Input.Hold(counted ? words[..^1] : words);
        if (!counted) frames = 1;
        // Stops early once a script asks to quit.
        for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Step();
        // Releases every key so the next line starts with nothing held.
        Input.Hold();
        return Status();
    }

    static void Click(GameObject target, string method, string[] arguments)
    {
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            // Every script on the object with a public instance method of this name and argument
            // count gets called, so two matching scripts both run.
            var m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (m == null || m.GetParameters().Length != arguments.Length) continue;
            // Each word is converted to its parameter's type, for example "true" to bool or "-100"
            // to int.
            try { m.Invoke(script, m.GetParameters().Select((p, i) => Convert(arguments[i], p.ParameterType)).ToArray()); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); } // logged, as Unity logs a button's error
            catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException) { Console.Error.WriteLine(method + ": " + e.Message); } // an argument that doesn't read as its type
        }
    }

    static object Convert(string text, Type type)
    {
        if (type == typeof(Vector2))
        {
            // A Vector2 argument is written "x,y" with dot decimals, such as 2.5,1.
            var xy = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector2(xy[0], xy[1]);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    public static string Status()
    {
        var parts = new List<string> { "scene=" + Application.loadedLevelName, "frame=" + Engine.frameCount };
        var player = GameObject.Find("Player");
        if (player != null)
        {
            var p = player.transform.position;
            parts.Add(string.Format(CultureInfo.InvariantCulture, "player=({0:0.00},{1:0.00}) hp={2}", p.x, p.y, player.GetComponent<Player>().hp));
        }
        var canvas = GameObject.Find("MainCanvas");
        if (canvas != null)
        {
            parts.Add("items=" + canvas.GetComponentInChildren<Text>().text);
            // The canvas's first Animator is the item icon, so Skip(1).Take(4) reads the four
            // indicators built after it. Each full indicator adds the letter at its index, so a
            // full first and third give "rg".
            var full = canvas.GetComponentsInChildren<Animator>().Skip(1).Take(4).Select((a, i) => a.GetBool("isFull") ? "rygj"[i].ToString() : null);
            parts.Add("gems=" + string.Concat(full.Where(f => f != null)));
        }
        var scroller = GameObject.Find("CanvasScroller");
        if (scroller != null) parts.Add("scroll=\"" + string.Join("|", scroller.GetComponentsInChildren<Text>().Select(t => t.text)) + "\"");

        var now = new HashSet<GameObject>(Engine.objects.Where(g => g.activeInHierarchy));
        // A load replaces nearly every object, so diffs are reported only when no load happened
        // since the last Status.
        if (loadsShown == loads)
        {
            // Lists only the topmost members of a set, so a canvas that appears is named without
            // its children.
            string Names(IEnumerable<GameObject> set) => string.Join(",", set.Where(g => g.transform.parent == null || !set.Contains(g.transform.parent.gameObject)).Select(g => g.name));
            var appeared = now.Where(g => !shown.Contains(g)).ToList();
            var gone = shown.Where(g => !now.Contains(g)).ToList();
            if (appeared.Count > 0) parts.Add("appeared=" + Names(appeared));
            if (gone.Count > 0) parts.Add("gone=" + Names(gone));
        }
        shown = now;
        loadsShown = loads;
        // Only URLs opened since the previous report are listed.
        foreach (var url in Application.openedURLs.Skip(urlsShown)) parts.Add("url=" + url);
        urlsShown = Application.openedURLs.Count;
        // One "ad shown" at most per report, however many ads were shown.
        if (Advertisement.shownCount > adsShown) parts.Add("ad shown");
        adsShown = Advertisement.shownCount;
        if (Application.quitRequested) parts.Add("quit");
        return string.Join(" ", parts);
    }
}
