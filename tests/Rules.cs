/*
 * Drives Level1 and the Language scene through the shared Play helpers to pin down the rules the
 * gameplay rests on: which state changes the blendimal's machine accepts, when the blender takes
 * animals, what a blend keeps, how long the grounded flag lingers, how grid snapping rounds, how
 * medals follow goal times, how sound managers treat bad input, and which progress survives a
 * reload. Each test loads its scene first, so PlayerPrefs start empty unless Load is told
 * otherwise, and the inherited Dispose fails the test if any script threw.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = BlendimalStateMachine.PossibleStates;

/// <summary>The rules and branches the jobs rest on.</summary>
public class Rules : Play
{
    [Fact]
    public void TheStateMachineAppliesOnlyTheAllowedTransitions()
    {
        Load("Level1");
        Fill("BLOW", "RHINO");
        Press("space");
        Until(() => Creature);
        Frame();
        BlendimalStateMachine m = Creature.GetComponent<BlendimalStateMachine>();
        // Sets the requested state, runs one frame so the machine can act on it, and checks where
        // it ended; a refused request leaves the earlier state in place.
        void Ask(S next, S expected) { m.NextState = next; Frame(); Assert.Equal(expected, m.CurrentState); }

        // Before spawning is over, even a jump request leaves the machine in Spawn.
        Ask(S.Jump, S.Spawn);
        Until(() => m.CurrentState == S.Walk);
        Ask(S.Charge, S.Charge);
        Ask(S.Wait, S.Charge);
        Ask(S.Jump, S.Jump);
        Until(() => m.CurrentState == S.Walk, 2);
        // Lifting the creature eight units takes it off the ground, so it moves to Fall by itself
        // within a second.
        Creature.transform.position += Vector3.up * 8;
        Until(() => m.CurrentState == S.Fall, 1);
        // While falling, Wait, Jump and Charge are refused but Fly and Winning are taken; once
        // Winning, Walk is refused as well.
        Ask(S.Wait, S.Fall);
        Ask(S.Jump, S.Fall);
        Ask(S.Charge, S.Fall);
        Ask(S.Fly, S.Fly);
        Ask(S.Winning, S.Winning);
        Ask(S.Walk, S.Winning);
    }

    [Fact]
    public void TheBlenderRefusesCopiesWhileTheCupIsFullOrBlending()
    {
        Load("Level1");
        Fill("RABBIT", "RHINO");
        // With two animals in the cup a third pick does nothing: its number stays 1, no third
        // click sound prints and only the two dropped copies, named with a doubled clone suffix,
        // exist.
        Pick("COW");
        Assert.Equal("1", NumberUnder("COW"));
        Assert.Equal(2, Count("Click Animal"));
        Assert.Equal(2, Engine.Objects.Count(g => g.name.EndsWith("(Clone)(Clone)")));
        Press("space");
        // Picks are still refused 0.3 seconds after Space starts blending; once the creature
        // appears the blender takes a new pair.
        Wait(0.3f);
        Pick("BLOW");
        Assert.Equal(2, Count("Click Animal"));
        Assert.Equal("1", NumberUnder("BLOW"));
        Until(() => Creature);
        Assert.True(Blend("BLOW", "COW"));
    }

    [Fact]
    public void ABlendKeepsOneAbilityOfEachTypeAndOnlyTheBlendedAnimalsParts()
    {
        Load("Level1");
        GameObject creature = Blend("RABBIT", "RABBIT");
        // Blending a rabbit with itself still leaves one Jump and one Wait ability, compared
        // sorted by name.
        Assert.Equal(new[] { "Jump", "Wait" }, creature.GetComponentsInChildren<Ability>().Select(a => a.AbilityType()).OrderBy(n => n));
        Renderer[] parts = creature.transform.Find("Model").GetComponentsInChildren<Renderer>();
        Assert.Equal(11, parts.Length);
        Assert.All(parts, p => Assert.True(p.name.StartsWith("RABBIT") && p.enabled));
        // Every ability object in the scene has a parent after the blend.
        Assert.DoesNotContain(Engine.Objects, g => g.GetComponent<Ability>() && !g.transform.parent);
    }

    [Fact]
    public void TheToeStaysGroundedForSixStepsAfterLeavingTheGround()
    {
        Load("Level1");
        Blend("RABBIT", "RHINO");
        BlendimalStateMachine m = Creature.GetComponent<BlendimalStateMachine>();
        Wait(1);
        // Once lifted, Grounded stays true for five 0.02-second steps and turns false on the
        // sixth.
        Creature.transform.position += Vector3.up * 8;
        for (int step = 1; step <= 5; step++)
        {
            Engine.Frame(0.02f);
            Assert.True(m.Grounded);
        }
        Engine.Frame(0.02f);
        Assert.False(m.Grounded);
    }

    [Fact]
    public void SnappingRoundsToTheNearestGridPointOnBothSidesOfZero()
    {
        Load("Level1");
        GameObject marker = Find("GridMarker");
        SnapToGrid grid = marker.GetComponent<SnapToGrid>();
        void Snap(Vector3 from, Vector3 to) { marker.transform.position = from; Engine.SendMessage(marker, "Snap"); Same(to, marker.transform.position); }
        // Whole units from the origin: 2.7 goes to 3 and -2.7 to -3, while the halves land on 2
        // and -2 on both sides of zero.
        Snap(new Vector3(2.7f, -2.7f, 2.5f), new Vector3(3, -3, 2));
        Snap(new Vector3(-2.7f, 2.7f, -2.5f), new Vector3(-3, 3, -2));
        Snap(new Vector3(2.5f, -2.5f, 0.4f), new Vector3(2, -2, 0));
        Snap(new Vector3(-2.5f, 2.5f, -2.7f), new Vector3(-2, 2, -3));
        // With origin x 0.5 and tile width 2, x -0.6 is 1.1 tiles left and rounds to one tile,
        // giving -1.5; y 0.2 rounds to 0, and a zero tile size on z puts z at the origin's 7.
        grid.origo = new Vector3(0.5f, 0, 7);
        grid.tileSize = new Vector3(2, 1, 0);
        Snap(new Vector3(-0.6f, 0.2f, 3), new Vector3(-1.5f, 0, 7));
    }

    [Theory]
    [InlineData(10, 30, 60, 2, "Silver Medal")]
    [InlineData(5, 10, 30, 1, "Bronze Medal")]
    [InlineData(5, 10, 15, 0, null)]
    public void TheMedalFollowsTheGoalsTimes(float gold, float silver, float bronze, int medal, string shown)
    {
        Load("Level1");
        Goal goal = Get<Goal>("Goal");
        goal.GoldMedalTime = gold;
        goal.SilverMedalTime = silver;
        goal.BronzeMedalTime = bronze;
        RunToGoal();
        Frame();
        Assert.Equal(medal, Get<LevelCompletedStats>("LevelCompletionStats").Medal);
        Assert.Equal(medal, PlayerPrefs.GetInt("Medal1", 0));
        // Only the named medal is drawn, and none when shown is null.
        foreach (string m in new[] { "Gold Medal", "Silver Medal", "Bronze Medal" }) Assert.Equal(m == shown, Drawn(m) != null);
    }

    [Fact]
    public void SoundManagersRefuseEmptyArraysAndClampTheirRange()
    {
        Load("Level1");
        EnvironmentSoundManager sounds = Get<EnvironmentSoundManager>("EnvironmentSoundManager");
        // An empty drop array and a null click array make each play log an error instead of a
        // sound, yet the pick still counts one animal in the blender.
        sounds.dropAnimalDownInBlender = new AudioClip[0];
        sounds.clickBaseAnimal = null;
        Press("space");
        Wait(1.5f);
        Pick("RABBIT");
        Wait(1.5f);
        Assert.True(Said("Tried to play a sound from non existing sound-array"));
        Assert.True(Said("Tried to play a sound from empty sound-array"));
        Assert.False(Said("Click Animal") || Said("Drop In Blender"));
        Assert.Equal(1, Get<Blender>("Blender").numberOfAnimalsInBlender);

        // A subclass reaches the protected PlayRandomSound; a range of -1 to 5 over two clips is
        // reported at both ends and still plays one of them.
        Probe probe = Find("SoundManagerTmp").AddComponent<Probe>();
        probe.Play(new[] { new AudioClip("A", 1), new AudioClip("B", 1) }, -1, 5);
        Assert.True(Said("min value is below zero") && Said("max value is above size of array"));
        Assert.True(Said("[sound] A") || Said("[sound] B"));
    }

    class Probe : SoundManagerClass
    {
        public void Play(AudioClip[] clips, int min, int max) { PlayRandomSound(clips, min, max); }
    }

    [Fact]
    public void ProgressKeepsTheBestAndOutlastsARestart()
    {
        Load("Language");
        Frame();
        Rect en = Drawn("FlagEN").rect;
        Click(new Vector3(en.x + en.width / 2, en.y + en.height / 2));
        Progress.Instance().UnlockLevel(3);
        Progress.Instance().UnlockLevel(2);
        // Saving 20 then 30 keeps 20, unlocking 3 then 2 keeps 3, and medal 2 then 1 keeps 2, so
        // each value only improves.
        Progress.Instance().SaveTime(1, 20);
        Progress.Instance().SaveTime(1, 30);
        Progress.Instance().UnlockMedal(1, 2);
        Progress.Instance().UnlockMedal(1, 1);

        // Reloading without wiping prefs shows the English help overlay and the stored values.
        Load("Level1", false);
        Frame();
        Assert.NotNull(Drawn("helpOverlayENG"));
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockedLevel", 0));
        Assert.Equal(20, PlayerPrefs.GetFloat("Time1", 0));
        Assert.Equal(2, PlayerPrefs.GetInt("Medal1", 0));
    }
}
