/*
 * Plays Level1 and a few other scenes through the base class helpers: loading a scene, pressing
 * and holding keys, clicking, dragging, and waiting frames or seconds. Each fact then asserts on
 * scene objects, component fields, GUI records and the lines the host logs, which are checked with
 * Said and Count. Within a test every step builds on the state left by the earlier ones, so the
 * order of presses and waits matters. A Frame call sits before any check on values that are only
 * updated on the next frame. Some tests load a second scene partway through and check it on its
 * own.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = BlendimalStateMachine.PossibleStates;

/// <summary>One test for each job of Level1, played through the host's scene.</summary>
public class LevelJobs : Play
{
    [Fact]
    public void J01_PickingAnAnimalDropsACopyAndSpendsAUse()
    {
        Load("Level1");
        Press("space");
        // Space brings the blender into view, and the 1.5 s wait covers the slide that J03 times,
        // so the animals are in place before one is picked.
        Wait(1.5f);
        Assert.Equal("1", NumberUnder("MOLE"));
        Pick("MOLE");
        Assert.Equal(1, Count("Click Animal"));
        // The scene's MOLE is itself a clone, so its dropped copy carries the suffix twice.
        Assert.True(Find("MOLE(Clone)(Clone)"));
        Assert.True(Find("Plane").GetComponent<Renderer>().enabled);
        // The number under the animal is only updated on the next frame, so this Frame must come
        // before checking that the one use is spent.
        Frame();
        Assert.Equal("0", NumberUnder("MOLE"));
        Wait(1);
        // The Plane renderer shows only for a short time after a pick and is hidden again within a
        // second.
        Assert.False(Find("Plane").GetComponent<Renderer>().enabled);
        // With no uses left, a second pick logs no new Click Animal and the count stays at 0.
        Pick("MOLE");
        Assert.Equal(1, Count("Click Animal"));
        Assert.Equal("0", NumberUnder("MOLE"));
    }

    [Fact]
    public void J02_LandedCopiesFillTheCupAndOpenTheLid()
    {
        Load("Level1");
        Press("space");
        Wait(1.5f);
        Pick("RABBIT");
        Until(() => Said("Drop In Blender"));
        Frame();
        // Slots lists the ability slot textures in order; the first animal fills slot one, grayed
        // because no creature exists yet.
        Assert.Equal("JumpTextureGrayed", Slots()[0]);
        Assert.Equal("Display 1 of 2", Find("BlenderDisplay").GetComponent<Renderer>().material.mainTexture.name);
        Assert.False(Said("Blender Ready"));
        Pick("RHINO");
        Until(() => Count("Drop In Blender") == 2);
        Frame();
        // The rabbit brings Jump and the rhino brings Charge; once a second animal is in, the
        // third slot shows Wait.
        Assert.Equal(new[] { "JumpTextureGrayed", "ChargeTextureGrayed", "WaitTextureGrayed" }, Slots());
        Assert.Equal("Display 2 of 2", Find("BlenderDisplay").GetComponent<Renderer>().material.mainTexture.name);
        // Ready is said only once, when the second animal lands, and it starts the lid opening.
        Assert.Equal(1, Count("Blender Ready"));
        Assert.Equal("Open Lid", Get<Animation>("Blender_Model").Playing);
        Assert.True(Said("Bunny Base") && Said("Rhino Base"));
        Assert.Equal(2, Get<Blender>("Blender").numberOfAnimalsInBlender);
    }

    [Fact]
    public void J03_TheBlenderSlidesInAndOutAndReopeningKillsTheCreature()
    {
        Load("Level1");
        Wait(0.2f);
        // blinkingTexture is drawn before the blender has ever been opened and is gone once it has
        // been.
        Assert.NotNull(Drawn("blinkingTexture"));
        Blender blender = Get<Blender>("Blender");
        ClickGui(Drawn("ToBlenderTexture").rect);
        Assert.True(blender.Shown && Get<BackgroundFader>("BackgroundFade").Visible && Said("Switch To Blender"));
        Wait(1.5f);
        // -4.5 is the height of the shown blender; when hidden it ends up below -45.
        Assert.True(Near(blender.transform.localPosition.y, -4.5f));
        // While the blender shows, the background fade stays above 0.15 alpha; after it hides, the
        // alpha drops under 0.01.
        Assert.True(Get<GUITexture>("BackgroundFade").color.a > 0.15f);
        Assert.Null(Drawn("blinkingTexture"));
        Press("space");
        Assert.True(!blender.Shown && Said("Switch To Gameplay"));
        Wait(1.5f);
        Assert.True(blender.transform.localPosition.y < -45 && Get<GUITexture>("BackgroundFade").color.a < 0.01f);

        // Opening the blender while a creature lives kills it: the destroyed object tests false,
        // and Blendimal Death is said.
        GameObject creature = Blend("RABBIT", "RHINO");
        Press("space");
        Assert.False(creature);
        Assert.True(blender.Shown && Said("Blendimal Death"));
    }

    [Fact]
    public void J04_BlendingTurnsTheCupIntoACreatureWithTheirPartsAndAbilities()
    {
        Load("Level1");
        Press("space");
        Wait(1.5f);
        Pick("RABBIT");
        Wait(1.5f);
        Vector3 button = ScreenOf(Find("ButtonTrigger").GetComponent<Collider>());
        // With only one animal in the cup, a click on the blend button does nothing.
        Click(button);
        Assert.False(Said("Blending"));
        Pick("RHINO");
        // The second click must wait until the rhino has landed and ReadyToBlend is true.
        Until(() => Get<Blender>("Blender").ReadyToBlend);
        Click(button);
        Assert.True(Said("Blending"));
        Wait(0.3f);
        // The vortex shows the pieces being blended, which is 44 mesh renderers for this pair.
        Assert.Equal(44, Find("BlenderVortex(Clone)").GetComponentsInChildren<MeshRenderer>().Length);
        Transform limb = Find("BlenderVortex(Clone)").transform.GetChild(0);
        Vector3 at = limb.position;
        Frame();
        // A limb that has moved within one frame shows that the vortex is animating.
        Assert.True(Vector3.Distance(at, limb.position) > 0.05f);
        Until(() => Creature);
        // When the creature appears, the blender hides, the PoopTube animation plays and the
        // gameplay track starts.
        Assert.False(Get<Blender>("Blender").Shown);
        Assert.Equal("PoopTube.com", Find("PoopTube").GetComponent<Animation>().Playing);
        Assert.True(Said("Gameplay Track"));
        var parts = Creature.GetComponent<BlendimalSharedProperties>().GetBodyParts();
        // After a frame, destroyed parts test false and are filtered out below; each body slot
        // must keep at least one part, and every part must come from the two animals.
        Frame();
        foreach (var slot in parts.Values)
        {
            GameObject[] left = slot.Where(p => p).ToArray();
            Assert.NotEmpty(left);
            Assert.All(left, p => Assert.True(p.name.StartsWith("RABBIT") || p.name.StartsWith("RHINO")));
        }
        // The abilities are sorted by name, so the check does not depend on the order of the
        // parts.
        Assert.Equal(new[] { "Charge", "Jump", "Wait" }, Creature.GetComponentsInChildren<Ability>().Select(a => a.AbilityType()).OrderBy(n => n));
        // The slot textures lose their Grayed suffix once the creature exists.
        Assert.Equal(new[] { "JumpTexture", "ChargeTexture", "WaitTexture" }, Slots());
    }

    [Fact]
    public void J05_TheCreatureGrowsLandsWalksTurnsAndIsFollowed()
    {
        Load("Level1");
        Fill("RABBIT", "RHINO");
        Press("space");
        Until(() => Creature);
        Frame();
        // A creature starts in Spawn at under 0.3 of its height and grows to full scale before it
        // walks.
        Assert.Equal(S.Spawn, State);
        Assert.True(Creature.transform.localScale.y < 0.3f);
        Until(() => State == S.Walk);
        Same(Vector3.one, Creature.transform.localScale);
        Frame();
        // Walking starts to the left at 7 units a second, and the velocity is compared to three
        // decimal places.
        Assert.Equal(-7, Creature.GetComponent<Rigidbody>().velocity.x, 3);
        // A negative x scale marks the turn, which happens between -27 and -24 on x; after it the
        // creature walks right at 7.
        Until(() => Creature.transform.localScale.x < 0);
        Assert.True(Position.x > -27 && Position.x < -24);
        Wait(0.5f);
        Assert.Equal(7, Creature.GetComponent<Rigidbody>().velocity.x, 3);
        // The camera stays within 2.5 units of the creature on both axes, and the audio listener
        // is kept at the creature's x and y.
        Assert.True(Near(Cam.transform.position.x, Position.x, 2.5f) && Near(Cam.transform.position.y, Position.y, 2.5f));
        Vector3 listener = Find("AudioListener").transform.position;
        Assert.True(Near(listener.x, Position.x) && Near(listener.y, Position.y));
    }

    [Fact]
    public void J06_ASlotClickMakesTheCreatureJump()
    {
        Load("Level1");
        Blend("RABBIT", "RHINO");
        Wait(0.3f);
        // Clicking the drawn rect of the Jump slot starts the ability, just as a key press would.
        ClickGui(Drawn("JumpTexture").rect);
        Frame();
        Assert.Equal(S.Jump, State);
        Assert.True(Said("Bunny Jump"));
        Wait(0.4f);
        // After 0.4 s the jump is higher than 2, and within 2 s the creature is back at ground
        // level and walking.
        Assert.True(Position.y > 2);
        Until(() => State == S.Walk, 2);
        Assert.True(Near(Position.y, 0, 0.1f));
    }

    [Fact]
    public void J07_AChargeBreaksTheRockAndOpensTheWay()
    {
        Load("Level1");
        // The order given to Blend sets the slots: the first animal's ability takes slot one, so
        // key 1 charges here.
        Blend("RHINO", "RABBIT");
        Until(() => Position.x < -20);
        Press("1");
        Frame();
        Assert.Equal(S.Charge, State);
        // A charge runs left at 20 units a second, against 7 for walking.
        Assert.Equal(-20, Creature.GetComponent<Rigidbody>().velocity.x, 3);
        Until(() => !Find("ChargeRock"), 1);
        Assert.True(Said("Rhino Hit") && Find("RockParticles(Clone)"));
        // Every piece of the exploded rock gets a Rigidbody, so the pieces fall apart under
        // physics.
        Assert.All(Find("RockExplosion").GetComponentsInChildren<MeshRenderer>(), r => Assert.NotNull(r.GetComponent<Rigidbody>()));
        // With the rock gone, the creature gets past -31.
        Until(() => Position.x < -31, 1);
    }

    [Fact]
    public void J08_DiggingGoesUnderTheWallAndCutsHolesThatClose()
    {
        Load("Level1");
        Blend("MOLE", "RABBIT");
        // A short press of 1 leaves the mole creature walking; digging starts only while the key
        // is held, which here is once the creature is past x 20.
        Press("1");
        Frame();
        Assert.Equal(S.Walk, State);
        // The diggable layer's alpha mask is where the holes are cut.
        Texture2D mask = (Texture2D)Find("DiggableLayer").GetComponent<Renderer>().material.GetTexture("_AlphaTex");
        // Counts the fully transparent pixels of the mask, which are the cut pixels; every call
        // reads all width times height pixels.
        int Cut() { int n = 0; for (int x = 0; x < mask.width; x++) for (int y = 0; y < mask.height; y++) if (mask.GetPixel(x, y).a == 0) n++; return n; }
        Until(() => Position.x > 20, 30);
        Hold("1");
        Frame();
        Assert.Equal(S.Dig, State);
        Assert.True(Said("Mole Dig"));
        Wait(1.6f);
        // After 1.6 s of digging the creature is below -5, holes have been cut and dirt particles
        // have spawned.
        Assert.True(Position.y < -5);
        Assert.True(Cut() > 0 && Find("DirtParticles(Clone)"));
        Release("1");
        Until(() => State != S.Dig, 4);
        // Once the key is released, the creature comes up past x 29 above ground.
        Assert.True(Position.x > 29 && Position.y > 0);
        // The holes close again: within 4 s no pixel of the mask is left at zero alpha.
        Until(() => Cut() == 0, 4);
    }

    [Fact]
    public void J09_FlyingRisesWhileHeldAndEndsOnLanding()
    {
        Load("Level1");
        Blend("BLOW", "RABBIT");
        Hold("1");
        Frame();
        // While 1 is held the BLOW creature flies and Blow In is said; it rises above 2 within 0.8
        // s.
        Assert.Equal(S.Fly, State);
        Assert.True(Said("Blow In"));
        Wait(0.8f);
        float top = Position.y;
        Assert.True(top > 2);
        Release("1");
        // Releasing the key says Blow Out at once, and the creature sinks back until it lands and
        // walks.
        Assert.True(Said("Blow Out"));
        Wait(0.3f);
        Assert.True(Position.y < top);
        Until(() => State == S.Walk, 3);
        Assert.True(Near(Position.y, 0, 0.1f));
    }

    [Fact]
    public void J10_WaitingStandsStillAndGetsBored()
    {
        Load("Level1");
        Blend("RABBIT", "RHINO");
        // Holding 3, the Wait slot, keeps the creature in place.
        Hold("3");
        Frame();
        Assert.Equal(S.Wait, State);
        float x = Position.x;
        Animation anim = Creature.transform.Find("Model").GetComponent<Animation>();
        string[] bored = { "Blinking", "Head Shake", "Suspecious", "Dance", "Scratch Ear", "Sitting" };
        // Within 4 s one of these idle animations starts; the names must match the clip names
        // exactly.
        Until(() => bored.Contains(anim.Playing), 4);
        Assert.Equal(x, Position.x, 3);
        Release("3");
        Wait(0.3f);
        Assert.Equal(S.Walk, State);
        // Once the key is released it walks left again, more than a unit in 0.3 s.
        Assert.True(Position.x < x - 1);
    }

    [Fact]
    public void J11_TheCowCountsDownThenBlowsUpWhatIsInReach()
    {
        Load("Level1");
        GameObject cow = Blend("COW", "RABBIT");
        // Holding 3 keeps the cow standing while key 1 starts its countdown.
        Hold("3");
        Press("1");
        Assert.True(Said("Cow Warning"));
        // The only number on screen: the waiting animals' numbers are out of view with the blender.
        string Countdown() { return Engine.Screen.Single(d => d.kind == "label" && d.rect.y < Screen.height && !d.text.Contains(":")).text; }
        // The countdown goes 3, then 2 after about a second, then 1, and the cow explodes about a
        // second later.
        Assert.Equal("3", Countdown());
        Wait(1.2f);
        Assert.Equal("2", Countdown());
        Wait(1);
        Assert.Equal("1", Countdown());
        Wait(1);
        Assert.False(cow);
        // The explosion destroys the small rock in reach and spawns the rock explosion and cow
        // particles.
        Assert.False(Find("SmallRock"));
        Assert.True(Said("Cow Explode Hit") && Find("CowExplosionParticles(Clone)") && Find("RockExplosion"));
    }

    [Fact]
    public void J12_TheKillZoneThrowsTheCreatureApart()
    {
        Load("Level1");
        GameObject creature = Blend("RHINO", "RABBIT");
        Until(() => Position.x < -20);
        Press("1");
        // A charge past -20 carries this creature into the kill zone, and it dies within 4 s.
        Until(() => !creature, 4);
        Assert.True(Said("Blendimal Death"));
        Transform holder = Find("Exploding Blendimal").transform;
        Transform part = holder.GetChild(0);
        Assert.NotNull(part.GetComponent<SmoothVanish>());
        // No gameplay music source is left playing once the creature dies.
        Assert.DoesNotContain(Find("SoundManagerTmp").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name.StartsWith("Gameplay"));
        Assert.False(LoserTaunt.Instance.blendimalAlive);
        Frame();
        // After the death the creature's slots are blanked and Wait shows grayed.
        Assert.Equal(new[] { "blankAbilityTexture", "blankAbilityTexture", "WaitTextureGrayed" }, Slots());
        Wait(1);
        // The thrown parts shrink under a third of their scale within a second, and both the parts
        // and their holder are gone 4.5 s later.
        Assert.True(part.localScale.x < 0.3f);
        Wait(4.5f);
        Assert.False(part);
        Assert.False(holder);
        float x = Cam.transform.position.x;
        // A 100-pixel drag to the left moves the camera 10 units right, at 0.1 units a pixel in
        // the opposite direction.
        Drag(new Vector3(500, 300), new Vector3(400, 300));
        Assert.True(Near(Cam.transform.position.x, x + 10, 0.1f));
    }

    [Fact]
    public void J13_TheButtonDrivesTheLinkedObjectsAndRisesAgain()
    {
        Load("Level1");
        Frame();
        // Before the button is pressed, the light and the circling object are green.
        Assert.Equal(Color.green, Find("Point light").GetComponent<Light>().color);
        Assert.Equal(Color.green, Find("CirclingObject").GetComponent<Renderer>().material.color);
        Blend("RABBIT", "RHINO");
        Until(() => Said("Button On"), 2);
        Door door = Get<Door>("Door");
        Assert.False(door.open);
        Wait(0.55f);
        // The door opens between 0.55 s after Button On is said and the next check.
        Assert.True(door.open);
        Assert.False(Get<Lamp>("Lamp").Pulsing);
        // Pressing the button stops the lamp pulsing, sets the light to intensity 8, starts the
        // moving platform and stops the circling object.
        Assert.Equal(8, Find("Point light").GetComponent<Light>().intensity);
        Assert.False(Get<MovingObject>("MovingPlatform").Stopped);
        Assert.True(Get<MovingObjectCircle>("CirclingObject").Stopped);
        Wait(0.5f);
        Assert.True(Find("DoorCollider").transform.localScale.y < 0.01f);
        // The door collider flattens and the door part drops 5 units below its resting height of
        // 0.625.
        Assert.True(Near(Find("MECHANICALDOOR_DOOR_PART_001").transform.localPosition.y, 0.625f - 5));
        Assert.True(Said("Door Open") && !Said("Button Off"));
        Wait(0.8f);
        // The button rises back to 1.35 and Button Off is said about 1.85 s after Button On.
        Assert.True(Said("Button Off") && Near(Find("pCylinder1").transform.localPosition.y, 1.35f));
        Renderer[] parts = Find("Door").GetComponentsInChildren<Renderer>().Where(r => r.name.StartsWith("MECHANICALDOOR")).ToArray();
        // Four door renderers are hidden while the door is open, and Deactivate shows all of them
        // again within a second.
        Assert.Equal(4, parts.Count(r => !r.enabled));
        door.Deactivate();
        Wait(1);
        Assert.All(parts, r => Assert.True(r.enabled));
    }

    [Fact]
    public void J14_MoversFollowTheirPathsAndTheSwingCarriesTheCreature()
    {
        Load("Level1");
        Transform circle = Find("CirclingObject").transform, swing = Find("Swing").transform;
        Wait(1);
        // The circling object runs on a circle of radius 2 around (4, 10, 5).
        Assert.Equal(2, Vector3.Distance(circle.position, new Vector3(4, 10, 5)), 3);
        Assert.True(swing.position.x < -38);
        GameObject creature = Blend("RHINO", "RABBIT");
        Transform platform = Find("MovingPlatform").transform, stepper = Find("StoppingPlatform").transform;
        Until(() => Said("Button On"), 2);
        // Holding 3 keeps the creature still while the platform's path is checked.
        Hold("3");
        Until(() => Near(platform.position.x, 2, 0.1f), 4);
        Wait(0.9f);
        // The platform pauses at (2, 8, 5), then rises to (2, 12, 5) and pauses there, leaving
        // again within 0.3 s.
        Same(new Vector3(2, 8, 5), platform.position);
        Until(() => platform.position.y > 11.9f, 3);
        Wait(0.4f);
        Same(new Vector3(2, 12, 5), platform.position);
        Until(() => platform.position.y < 11.9f, 0.3f);
        Same(new Vector3(2, 12, 5), stepper.position);
        Release("3");

        Until(() => Position.x < -10);
        Press("1");
        Until(() => Position.x < -33);
        Hold("3");
        // The creature waits until the swing has gone out past -40 and come back past -39, then
        // walks on and is parented to it.
        Until(() => swing.position.x < -40, 10);
        Until(() => swing.position.x > -39, 10);
        Release("3");
        Until(() => creature.transform.parent, 2);
        Hold("3");
        float x = Position.x, from = swing.position.x;
        Until(() => swing.position.x < -48.4f, 5);
        // While carried, the creature moves with the swing: if the swing goes from -39 to -48.4,
        // the creature's x must drop by about 9.4, give or take 0.3.
        Assert.True(Near(x + swing.position.x - from, Position.x, 0.3f));
        Release("3");
        // Walking on, it leaves the swing and passes -51 still alive.
        Until(() => !creature.transform.parent && Position.x < -51, 3);
        Assert.True(creature);

        Press("space");
        Blend("RHINO", "RABBIT");
        Same(new Vector3(2, 12, 5), stepper.position);
        Until(() => stepper.position.y > 14.9f, 3);
        Wait(1);
        // With a second creature, the stopping platform climbs from y 12 to y 15 within three
        // seconds and stays there.
        Same(new Vector3(2, 15, 5), stepper.position);
    }

    [Fact]
    public void J15_ReachingTheGoalSavesProgressAndLoadsTheRewardScreen()
    {
        Load("Level1");
        Wait(1.1f);
        // The timer label reads minutes and seconds, so 1.1 s shows as 0:01.
        Assert.Equal("0:01", Engine.Screen.First(d => d.kind == "label" && d.text.Contains(":")).text);
        Assert.NotNull(Drawn("Gold Medal"));
        GameObject creature = RunToGoal();
        Assert.True(Said("Chair Launch") && Said("Win Jingle"));
        Wait(0.5f);
        // Half a second after the win, the music volumes have moved to 0 and 0.7.
        Assert.Equal(new[] { 0f, 0.7f }, MusicVolumes(Find("SoundManagerTmp")));
        Wait(4.5f);
        Assert.True(Near(Cam.transform.position.x, -70, 2));
        Until(() => Application.loadedLevelName == "RewardScreen", 5);
        // The progress is saved through PlayerPrefs, which the stub writes to a file, so it can be
        // read back after the scene change.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel", 0));
        LevelCompletedStats stats = Get<LevelCompletedStats>("LevelCompletionStats");
        // The fastest medal, 3, is stored as Medal1 along with the level time as Time1.
        Assert.Equal(3, stats.Medal);
        Assert.Equal(stats.Time, PlayerPrefs.GetFloat("Time1", 0));
        Assert.Equal(3, PlayerPrefs.GetInt("Medal1", 0));
        Assert.True(creature);
    }

    [Fact]
    public void J16_ThePauseMenuStopsTimeAndOffersItsButtons()
    {
        Load("Level1");
        Wait(1.5f);
        Press("escape");
        Assert.NotNull(Drawn("menuOverlay"));
        Wait(0.6f);
        // 0.6 s after escape the game is frozen with a time scale of 0.
        Assert.Equal(0, Time.timeScale);
        ClickGui(Drawn("SoundOnTexENG").rect);
        // The sound button mutes the listener and swaps its texture to the off version.
        Assert.Equal(0, AudioListener.volume);
        Assert.NotNull(Drawn("SoundOffTexENG"));
        ClickGui(Drawn("ReturnTexENG").rect);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Drawn("menuOverlay"));
        ClickGui(Drawn("ToMenuTexture").rect);
        ClickGui(Drawn("RestartTexENG").rect);
        // Restart reloads Level1, so the scene line is logged a second time.
        Assert.Equal(2, Count("[scene] Level1"));
        Press("escape");
        ClickGui(Drawn("mainMenuTex").rect);
        Assert.Equal("Start", Application.loadedLevelName);
    }

    [Fact]
    public void J17_HelpSlidesInAtTheStartAndOutOnAClick()
    {
        Load("Level1");
        Wait(0.5f);
        // The help overlay starts far off screen to the left, is in place 2 s after loading, and a
        // click anywhere slides it out again.
        Assert.True(Drawn("helpOverlayENG").rect.x < -1000);
        Wait(1.5f);
        Assert.True(Drawn("helpOverlayENG").rect.x > -0.5f);
        Assert.True(Said("Help In") && !Said("Help Out"));
        Click(new Vector3(500, 400));
        Wait(1.5f);
        Assert.True(Drawn("helpOverlayENG").rect.x < -1000);
        Assert.True(Said("Help Out"));
        // The help button brings the overlay back in.
        ClickGui(Drawn("HelpTexture").rect);
        Wait(1.5f);
        Assert.True(Drawn("helpOverlayENG").rect.x > -0.5f);

        Progress.Instance().SetLanguage(Progress.Language.Danish);
        Load("Level1", false);
        Frame();
        // After the language is switched to Danish, the reloaded level draws only the Danish
        // overlay.
        Assert.NotNull(Drawn("helpOverlayDK"));
        Assert.Null(Drawn("helpOverlayENG"));
    }

    [Fact]
    public void J18_TheCameraIsDraggedAndResetAndTheLayersFollow()
    {
        Load("Level1");
        Wait(2);
        Vector3 start = Cam.transform.position, trees = Find("Trees").transform.position, sky = Find("Background").transform.position;
        Drag(new Vector3(600, 300), new Vector3(500, 250));
        // A drag of -100 and -50 pixels moves the camera +10 and +5, at 0.1 units a pixel in the
        // opposite direction.
        Same(start + new Vector3(10, 5, 0), Cam.transform.position);
        Vector3 moved = Find("Trees").transform.position - trees;
        // The trees follow the camera only partly, more than 0.5 but less than its 10 units, and
        // the background also moves.
        Assert.True(moved.x > 0.5f && moved.x < 10);
        Assert.NotEqual(sky, Find("Background").transform.position);
        Press("space");
        // Space puts the camera back where it started.
        Same(start, Cam.transform.position);

        Load("RockExplosion");
        start = Cam.transform.position;
        Wait(0.2f);
        // The rock explosion shakes the camera for a moment and lets it settle back within 0.8 s.
        Assert.NotEqual(start, Cam.transform.position);
        Wait(0.6f);
        Same(start, Cam.transform.position);
    }

    [Fact]
    public void J19_TheTauntShowsOnceTooFewAnimalsAreLeft()
    {
        Load("Level1");
        Blend("RABBIT", "RABBIT");
        Press("space");
        Blend("RHINO", "RHINO");
        Press("space");
        Frame();
        // The taunt is not drawn while a creature lives.
        Assert.Null(Drawn("LoserTaunt"));
        GameObject last = Blend("MOLE", "COW");
        Frame();
        Assert.Null(Drawn("LoserTaunt"));
        Press("space");
        Assert.False(last);
        // It shows only once the creature made from the last animals has been killed with space.
        Assert.NotNull(Drawn("LoserTaunt"));
    }

    [Fact]
    public void J20_TheMusicOutlivesScenesAndFollowsThePlay()
    {
        Load("Start");
        Assert.True(Said("Theme (SoundManager)"));
        GameObject music = Find("SoundManager");
        Engine.LoadScene("Level1");
        Frame();
        // The SoundManager from Start lives on into Level1, where the scene's own SoundManagerTmp
        // is removed and the ambience starts.
        Assert.True(music && !Find("SoundManagerTmp") && Said("Ambience (SoundManager)"));
        AudioSource[] sources = music.GetComponents<AudioSource>();
        Wait(2);
        // Two seconds in, the second and third music sources are silent.
        Assert.True(sources[1].volume == 0 && sources[2].volume == 0);
        Blend("RABBIT", "BLOW");
        Assert.Equal(1, Count("Gameplay Track"));
        Hold("3");
        Wait(21);
        // Kept alive by the wait, the creature is still there after 21 s, and the gameplay track
        // has started a second time.
        Assert.Equal(2, Count("Gameplay Track"));
        music.GetComponent<GlobalMusicSoundManager>().startRewardScreen(1.5f);
        Wait(0.7f);
        // startRewardScreen brings the volumes to 0 and 0.7 within 0.7 s of a 1.5 s fade.
        Assert.Equal(new[] { 0f, 0.7f }, MusicVolumes(music));
    }

    [Fact]
    public void J21_CursorTutorialTextAnimationsAndParticlesLookAfterThemselves()
    {
        Load("Level1");
        Input.SetMousePosition(300, 200);
        Frame();
        // The cursor rect is placed from the top: a mouse at (300, 200) gives x 300 - 10 = 290 and
        // y 768 - 200 - 3 = 565, with a 32-pixel square.
        Assert.Equal(new Rect(290, 565, 32, 32), Drawn("Cursor").rect);
        Renderer text = Find("TutorialText").GetComponent<Renderer>();
        Press("mouse1");
        // Each press of mouse1 toggles the tutorial text.
        Assert.False(text.enabled);
        Press("mouse1");
        Assert.True(text.enabled);
        Animation sway = Find("Flower").GetComponent<Animation>();
        // The sway clip's time runs ahead of Time.time, so the flower does not start at the
        // beginning of the clip.
        Assert.True(sway.Playing == "Sway" && sway["Sway"].time > Time.time + 0.01f);

        Load("RockExplosion");
        Wait(0.5f);
        Assert.True(Find("RockParticles(Clone)"));
        Wait(1);
        // The rock particles are gone within 1.5 s, and the explosion holder goes away by 5.5 s.
        Assert.False(Find("RockParticles(Clone)"));
        GameObject holder = Find("RockExplosion");
        Assert.True(holder);
        Wait(4);
        Assert.False(holder);
    }
}
