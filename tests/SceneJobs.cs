/*
 * Checks the scenes outside play and the jobs started by the editor or an animation event: the
 * language picker, the scrolling credits, three explosion test scenes, the gizmos and grid snap of
 * level objects, and the blender model's ready sound. Each test loads its scene through Play and
 * reads back drawn rects, printed lines, found objects, PlayerPrefs or the loaded scene name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the other scenes, and those the editor or an animation event starts.</summary>
public class SceneJobs : Play
{
    [Fact]
    public void J22_ReleasingOnAFlagSavesTheLanguageAndLoadsStart()
    {
        Load("Language");
        Frame();
        // The flags and texts sit at fixed GUI rects; the click then targets the Danish flag's
        // center.
        Assert.Equal(new Rect(153.6f, 307.2f, 307.2f, 184.32f), Drawn("FlagDK").rect);
        Assert.Equal(new Rect(614.4f, 207.36f, 204.8f, 51.2f), Drawn("TextEN").rect);
        Rect dk = Drawn("FlagDK").rect;
        Click(new Vector3(dk.x + dk.width / 2, dk.y + dk.height / 2));
        // Releasing on the flag loads Start at once and stores Danish as the language.
        Assert.Equal("Start", Application.loadedLevelName);
        Assert.Equal(Progress.Language.Danish, Progress.Instance().SelectedLanguage());
    }

    [Fact]
    public void J23_TheCreditsScrollAndAnyKeyLeavesJWipingProgress()
    {
        Load("Credits");
        Frame();
        float y = Drawn("Credits").rect.y;
        Wait(1);
        // The credits move 120 units in one second, compared to whole units, and the scene returns
        // to Start by itself within 15 seconds.
        Assert.Equal(y + 120, Drawn("Credits").rect.y, 0);
        Until(() => Application.loadedLevelName == "Start", 15);

        // Space leaves the unlocked level at 3; J also leaves but resets it to 1.
        Progress.Instance().UnlockLevel(3);
        Load("Credits", false);
        Press("space");
        Assert.Equal("Start", Application.loadedLevelName);
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockedLevel", 1));
        Load("Credits", false);
        Press("j");
        Assert.Equal("Start", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel", 1));
    }

    [Fact]
    public void J24_TheExplosionTestScenesLoop()
    {
        Load("BlendimalExplosion");
        // Each scene shows its explosion first, brings a clone in after about two seconds and
        // removes it two seconds later.
        Wait(0.1f);
        Assert.True(Find("Exploding Blendimal") && Find("ExplosionParticles(Clone)"));
        Assert.False(Find("Blendimal(Clone)"));
        Wait(2);
        Assert.True(Find("Blendimal(Clone)"));
        Wait(2);
        Assert.False(Find("Blendimal(Clone)"));

        Load("CowExplosion");
        Wait(2.1f);
        Assert.True(Find("Blendimal(Clone)"));
        Wait(2);
        Assert.False(Find("Blendimal(Clone)"));
        Assert.True(Find("CowExplosionParticles(Clone)") && Find("FireParticles(Clone)"));

        Load("RockExplosion");
        Frame();
        // The rock is replaced by its exploding version from the first frame.
        Assert.False(Find("Rock"));
        Assert.True(Find("RockExplosion"));
        Wait(2.1f);
        Assert.True(Find("Rock(Clone)"));
        Wait(2);
        Assert.False(Find("Rock(Clone)"));
        Assert.True(Said("start exploding test"));
    }

    [Fact]
    public void J25_EditorAidsSnapAndDrawGizmos()
    {
        Load("Level1");
        Frame();
        GameObject marker = Find("GridMarker");
        // Snapping the marker from its place in the scene moves it to (3, 8, 5).
        Engine.SendMessage(marker, "Snap");
        Same(new Vector3(3, 8, 5), marker.transform.position);
        // Each object's gizmos come back as text, so a test can count them by shape and color or
        // match a whole entry.
        Assert.Equal(3, Engine.DrawGizmos(Find("MovingPlatform")).Count(g => g.StartsWith("sphere") && g.Contains("RGBA(0, 0, 1")));
        Assert.Equal(20, Engine.DrawGizmos(Find("Swing")).Count(g => g.StartsWith("line")));
        Assert.Contains("wire cube (-17.5, 5, 0) size (155, 40, 0) RGBA(1, 0, 1, 1)", Engine.DrawGizmos(Find("LevelBorders")));
        Assert.Contains("wire cube (-12, -2, 0) size (56, 4, 4) RGBA(0, 1, 0, 1)", Engine.DrawGizmos(Find("Ground")));
        Assert.Equal(64, Engine.DrawGizmos(Find("CirclingObject")).Count);
        Assert.Equal(6, Engine.DrawGizmos(Find("Blender")).Count);
        Assert.Single(Engine.DrawGizmos(Find("BlenderExit")));
        Assert.Equal(2, Engine.DrawGizmos(Find("MovingPlatform")).Count(g => g.Contains("radius 0.5")));
        Assert.True(Engine.DrawGizmos(marker).Count > 343);
    }

    [Fact]
    public void J26_TheBlenderModelsAnimationEventPlaysTheReadySound()
    {
        Load("Level1");
        Frame();
        // The animation event is sent by name, so the method must keep that name for the ready
        // sound to print once.
        Engine.SendMessage(Find("Blender_Model"), "playBlenderReadyEffect");
        Assert.Equal(1, Count("Blender Ready"));
    }
}
