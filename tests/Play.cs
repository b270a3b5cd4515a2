using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a scene of the host as a player would: input and frames through the stand-in, the game's
/// state read back. Every test fails if a script threw during it.
/// </summary>
public abstract class Play : IDisposable
{
    static bool registered;
    protected readonly List<string> Printed = new List<string>();
    protected static readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

    protected void Load(string scene, bool freshPrefs = true)
    {
        if (!registered) { Scenes.Register(); registered = true; }
        Engine.Reset();
        PlayerPrefs.FilePath = Prefs;
        if (freshPrefs) PlayerPrefs.DeleteAll();
        UnityEngine.Random.seed = 7;
        Engine.Print = Printed.Add;
        Engine.LoadScene(scene);
    }

    public void Dispose() { Assert.Equal(0, Engine.Exceptions); }

    protected static void Wait(float seconds) { Engine.Run(seconds); }
    protected static void Frame() { Engine.Frame(1 / 60f); }

    protected static void Click(Vector3 at)
    {
        Input.SetMousePosition(at.x, at.y);
        Input.SetMouseButton(0, true);
        Frame();
        Input.SetMouseButton(0, false);
        Frame();
    }

    /// <summary>The left button pressed at one point, moved to another and released there.</summary>
    protected static void Drag(Vector3 from, Vector3 to)
    {
        Input.SetMousePosition(from.x, from.y);
        Input.SetMouseButton(0, true);
        Frame();
        Input.SetMousePosition(to.x, to.y);
        Frame();
        Input.SetMouseButton(0, false);
        Frame();
    }

    /// <summary>A click at a GUI point (y counted from the top, as the GUI rects are).</summary>
    protected static void ClickGui(Rect r) { Click(new Vector3(r.x + r.width / 2, Screen.height - (r.y + r.height / 2))); }

    protected static void Press(string key) { Hold(key); Release(key); }
    protected static void Hold(string key) { Input.SetKey(key, true); Frame(); }
    protected static void Release(string key) { Input.SetKey(key, false); Frame(); }

    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
    protected static Camera Cam { get { return Camera.main; } }
    protected static GameObject Creature { get { return GameObject.FindWithTag("Blendimal"); } }
    protected static Vector3 ScreenOf(Collider c) { return Cam.WorldToScreenPoint(c.bounds.center); }

    protected bool Said(string text) { return Printed.Any(l => l.Contains(text)); }
    protected int Count(string text) { return Printed.Count(l => l.Contains(text)); }

    protected static Drawing Drawn(string textureOrText)
    {
        return Engine.Screen.FirstOrDefault(d => d.text == textureOrText || (d.texture && d.texture.name == textureOrText));
    }

    /// <summary>Runs frames until the condition holds, or fails after the given seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds = 20)
    {
        for (int n = (int)(seconds * 60); !condition(); n--)
        {
            Assert.True(n > 0, "timed out");
            Frame();
        }
    }

    /// <summary>Clicks the waiting animal of that kind while the blender is shown.</summary>
    protected static void Pick(string kind) { Click(ScreenOf(Find(kind + "(Clone)").GetComponent<Collider>())); }

    /// <summary>Opens the blender and drops the animals in.</summary>
    protected static void Fill(params string[] kinds)
    {
        Blender blender = Get<Blender>("Blender");
        if (!blender.Shown) Press("space");
        Wait(1.5f);
        foreach (string kind in kinds) { Pick(kind); Wait(1.5f); }
        Until(() => blender.ReadyToBlend);
    }

    /// <summary>Fills the cup, blends with Space, and waits for the blendimal to land and walk.</summary>
    protected static GameObject Blend(params string[] kinds)
    {
        Fill(kinds);
        Press("space");
        Until(() => Creature && State == BlendimalStateMachine.PossibleStates.Walk);
        return Creature;
    }

    /// <summary>A rhino and a rabbit: charge through the rock, jump the pit, walk into the goal.</summary>
    protected static GameObject RunToGoal()
    {
        GameObject creature = Blend("RHINO", "RABBIT");
        Until(() => Position.x < -20);
        Press("1");
        Wait(0.75f);
        Press("2");
        Until(() => State == BlendimalStateMachine.PossibleStates.Winning, 10);
        return creature;
    }

    /// <summary>The textures of the ability bar's slots, left to right.</summary>
    protected static string[] Slots()
    {
        return Engine.Screen.Where(d => d.kind == "texture" && d.rect.width == 70 && d.rect.y > 680 && d.rect.x < 900)
                     .OrderBy(d => d.rect.x).Select(d => d.texture.name).ToArray();
    }

    /// <summary>The number drawn under a waiting animal.</summary>
    protected static string NumberUnder(string kind)
    {
        Vector3 s = Cam.WorldToScreenPoint(Find(kind + "(Clone)").transform.position);
        float x = (int)s.x + NumberDisplayer.GUINUMBEROFFSET_X, y = Screen.height - (int)s.y + NumberDisplayer.GUINUMBEROFFSET_Y;
        return Engine.Screen.Single(d => d.kind == "label" && d.rect.x == x && d.rect.y == y).text;
    }

    /// <summary>The volumes of a music manager's two music sources (after the object's own), lowest first.</summary>
    protected static float[] MusicVolumes(GameObject music)
    {
        return music.GetComponents<AudioSource>().Skip(1).Take(2).Select(a => a.volume).OrderBy(v => v).ToArray();
    }

    /// <summary>Vector3's == compares within Unity's tolerance; Equals is exact.</summary>
    protected static void Same(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, "expected " + expected + ", was " + actual); }

    protected static bool Near(float a, float b, float within = 0.05f) { return Math.Abs(a - b) <= within; }

    protected static Vector3 Position { get { return Creature.transform.position; } }
    protected static BlendimalStateMachine.PossibleStates State { get { return Creature.GetComponent<BlendimalStateMachine>().CurrentState; } }
}
