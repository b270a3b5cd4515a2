// The host's scenes, built in code in place of the editor's scene files: the game's own components
// with blank placeholder textures, meshes, clips and sounds named as the scripts expect, and
// inspector values set as a level designer would. Index order: Language, Start, Level1,
// RewardScreen, Credits, BlendimalExplosion, CowExplosion, RockExplosion.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds every scene in code. Register pairs each scene name with a method that creates cameras,
/// objects and components through small helpers: Obj places objects, Add attaches and configures
/// components, Box adds colliders, Shown adds renderers, and Mat, Tex, Clip and Anim make
/// placeholder assets. Reusable pieces such as particle groups, animals, the blendimal and rocks
/// are passed through Engine.Prefab before they are stored in component fields. Level1 sets up the
/// blender with its five animal kinds and a course of ground, platforms, a button, rocks, a pit
/// with a swing, dirt and a goal. The other scenes are smaller menu or test setups.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// KINDS, KINDABILITIES and KINDCOUNTS are parallel arrays indexed by kind: index 1 is MOLE,
    /// with a Dig ability and a count of 1. They must keep the same length and order, because
    /// Level1 walks 0..KINDS.Length-1.
    /// </summary>
    public static readonly string[] KINDS = { "RABBIT", "MOLE", "RHINO", "COW", "BLOW" };
    static readonly Type[] KINDABILITIES = { typeof(Jump), typeof(Dig), typeof(Charge), typeof(Explode), typeof(Fly) };
    static readonly int[] KINDCOUNTS = { 2, 1, 2, 1, 1 };

    public static void Register()
    {
        Engine.AddScene("Language", Language);
        // The Start scene holds only the music manager, and RewardScreen below is empty.
        Engine.AddScene("Start", () => Music("SoundManagerStart"));
        Engine.AddScene("Level1", Level1);
        Engine.AddScene("RewardScreen", () => { });
        Engine.AddScene("Credits", Credits);
        Engine.AddScene("BlendimalExplosion", () => CreatureTest<BlendimalExplosionScene>(false));
        Engine.AddScene("CowExplosion", () => CreatureTest<CowExplosionScene>(true));
        Engine.AddScene("RockExplosion", RockTest);
    }

    // ---------------- helpers ----------------

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        // The parent is set before the position, so x, y and z are local to the parent; without a
        // parent they are world coordinates.
        GameObject go = new GameObject(name);
        if (parent) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The setter runs right after AddComponent, before anything else touches the component.
    /// Returning the component lets callers keep it, or reach .gameObject to chain further.
    /// </summary>
    static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// The collider center is (cx, cy, 0). A Box with height 4 and cy 2 therefore sits with its
    /// bottom on the object's origin.
    /// </summary>
    static GameObject Box(this GameObject go, float w, float h, float d, float cy = 0, bool trigger = false, float cx = 0)
    {
        go.Add<BoxCollider>(b => { b.size = new Vector3(w, h, d); b.center = new Vector3(cx, cy, 0); b.isTrigger = trigger; });
        return go;
    }

    static GameObject Shown(this GameObject go, string material = "Blank", int texture = 64)
    {
        // Each call makes a new material and a new square texture of the given size, so no two
        // renderers share one.
        go.Add<MeshRenderer>(r => r.sharedMaterial = Mat(material, texture));
        return go;
    }

    static Texture2D Tex(string name, int w = 64, int h = 64) { return new Texture2D(w, h) { name = name }; }
    static Material Mat(string name, int texture = 64) { return new Material(name) { mainTexture = Tex(name, texture, texture) }; }
    static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }
    static AudioClip[] Clips(string name) { return new[] { Clip(name) }; }

    static Animation Anim(GameObject go, params string[] clips)
    {
        Animation a = go.Add<Animation>();
        foreach (string c in clips)
        {
            string[] p = c.Split(':');
            // Each spec is "name" or "name:seconds". "Jump 3:0.9" adds a 0.9 s clip named "Jump
            // 3", while a plain name gets 1 s. The clip is registered under its own name.
            a.AddClip(new AnimationClip(p[0], p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1), p[0]);
        }
        return a;
    }

    static GameObject MainCamera(float x, float y, float z)
    {
        GameObject cam = Obj("Main Camera", null, x, y, z);
        // Camera.main finds the camera by this tag, which Show and the game rely on.
        cam.tag = "MainCamera";
        cam.Add<Camera>();
        return cam;
    }

    /// <summary>Emitters that remove themselves, in a group that goes once they are gone.</summary>
    static GameObject Particles(string name, float life = 1)
    {
        GameObject group = Obj(name);
        for (int i = 1; i <= 2; i++)
        {
            GameObject e = Obj(name + " Emitter " + i, group.transform);
            e.Add<ParticleEmitter>();
            // Both emitters get the same lifetime in seconds.
            e.Add<TimedObjectDestructor>(t => t.TimeBeforeDestroy = life);
        }
        group.Add<SelfDestructingParticleGroup>();
        // Callers store what Engine.Prefab returns, not the group built above.
        return Engine.Prefab(group);
    }

    /// <summary>Model/GEO_MASTER_GROUP with a group per animal kind and its eleven body parts.</summary>
    static void Model(GameObject owner, string[] kinds, params string[] clips)
    {
        // The Animation sits on Model, above GEO_MASTER_GROUP. Each kind becomes KIND_GROUP
        // holding KIND_PART objects.
        GameObject model = Obj("Model", owner.transform);
        Anim(model, clips);
        GameObject master = Obj("GEO_MASTER_GROUP", model.transform);
        // One Skin material is shared by every part, while each part gets its own Mesh named after
        // the part.
        Material skin = Mat("Skin");
        foreach (string kind in kinds)
        {
            GameObject group = Obj(kind + "_GROUP", master.transform);
            foreach (string part in BlendimalSharedProperties.BODYPARTNAMES)
                Obj(kind + "_" + part, group.transform).Add<SkinnedMeshRenderer>(r => { r.sharedMesh = new Mesh { name = part }; r.sharedMaterial = skin; });
        }
    }

    static GameObject Music(string name)
    {
        GameObject music = Obj(name);
        music.Add<AudioSource>();
        music.Add<GlobalMusicSoundManager>(m =>
        {
            // Clip lengths are in seconds: the themes run 60, the gameplay tracks 20 and the win
            // jingle 4.
            m.blendimalsTheme = Clip("Theme", 60);
            m.blendimalsThemeV2 = Clip("Theme V2", 60);
            m.blenderMusic = Clip("Blender Music", 30);
            m.gameplayMusic = new[] { Clip("Gameplay Track 1", 20), Clip("Gameplay Track 2", 20) };
            m.winLevelJingle = Clip("Win Jingle", 4);
            m.winLevelScreen = Clip("Win Screen", 10);
            m.winGameScreen = Clip("Win Game", 10);
            m.winAmbience = Clip("Win Ambience", 10);
            m.credits = Clip("Credits Music", 60);
            m.gameAmbience = Clip("Ambience", 30);
        });
        return music;
    }

    static GameObject EnvironmentSounds(Transform parent)
    {
        // The parent is optional: Level1 puts the manager under the camera, and RockTest leaves it
        // at the root.
        GameObject env = Obj("EnvironmentSoundManager", parent);
        env.Add<AudioSource>();
        env.Add<EnvironmentSoundManager>(s =>
        {
            s.blending = Clip("Blending", 2);
            s.clickBaseAnimal = Clips("Click Animal");
            s.dropAnimalDownInBlender = Clips("Drop In Blender");
            s.blenderReady = Clip("Blender Ready");
            s.switchToBlender = Clip("Switch To Blender");
            s.switchToGameplay = Clip("Switch To Gameplay");
            s.switchGameToHelp = Clip("Help In");
            s.switchHelpToGame = Clip("Help Out");
            s.BunnyBase = Clips("Bunny Base");
            s.RhinoBase = Clips("Rhino Base");
            s.MoleBase = Clips("Mole Base");
            s.CowBase = Clips("Cow Base");
            s.BlowFishBase = Clips("Blowfish Base");
            s.blowIn = Clips("Blow In");
            s.blowOut = Clips("Blow Out");
            s.cowWarning = Clips("Cow Warning");
            s.cowFart = Clips("Cow Fart");
            s.cowExplode = Clips("Cow Explode");
            s.cowExplodeHit = Clips("Cow Explode Hit");
            s.blendimalDeath = Clips("Blendimal Death");
            s.rhinoHit = Clips("Rhino Hit");
            s.rhinoHitMetal = Clips("Rhino Hit Metal");
            s.deniedClick = Clip("Denied Click");
            s.buttonOn = Clips("Button On");
            s.buttonOff = Clips("Button Off");
            s.doorOpen = Clips("Door Open");
            s.doorClose = Clips("Door Close");
            s.chairLaunch = Clip("Chair Launch", 3);
            s.menuHighlight = Clip("Menu Highlight");
            s.menuBack = Clip("Menu Back");
        });
        return env;
    }

    /// <summary>The blendimal; the explosion test scenes use the model with its shared properties only.</summary>
    static GameObject Creature(bool full)
    {
        GameObject b = Obj("Blendimal");
        // The creature is tagged Blendimal on layer 8. Its 1 x 1.6 x 2 box is lifted by 0.8, so
        // its base rests on the origin.
        b.tag = "Blendimal";
        b.layer = 8;
        b.Box(1, 1.6f, 2, 0.8f);
        GameObject fire = Particles("FireParticles");
        GameObject cowBoom = Particles("CowExplosionParticles");
        // The cow explosion group carries a CowExplosion that holds the fire particle prefab.
        cowBoom.Add<CowExplosion>(c => c.FireParts = fire);
        b.Add<BlendimalSharedProperties>(p =>
        {
            p.blendimalDeath = Clip("Blendimal Death");
            p.explodeParticles = Particles("ExplosionParticles");
            p.cowExplodeParticles = cowBoom;
            p.DigCenter = new Vector3(0, 0.5f, 1);
            p.DigParticleSpawn = new Vector3(0, 0.2f, -1);
            p.DigParticleSpawn2 = new Vector3(0, 0.2f, 1);
        });
        // Clips without a length last 1 s; "Launch:5" lasts 5 s and "Idle:2" lasts 2 s.
        Model(b, KINDS, "Tube Pop", "Falling", "Walk Cycle", "Jump 3:0.9", "Charge:1.2", "Digging", "Inflate Loop", "Idle:2",
              "Blinking", "Head Shake", "Suspecious", "Dance", "Scratch Ear", "Sitting", "Launch:5");
        // The partial creature stops here, with no rigidbody, sound, state machine or triggers.
        if (!full) return Engine.Prefab(b);

        // The animation events component goes on Model, the object that holds the Animation.
        b.transform.Find("Model").gameObject.Add<BlendimalAnimationEvents>();
        // The freezes keep the body in the x-y plane and upright.
        b.Add<Rigidbody>(r => r.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation);
        b.Add<AudioSource>();
        b.Add<BlendimalSoundManager>(s =>
        {
            s.blendimalSpawn = Clip("Blendimal Spawn");
            s.bunny = Clips("Bunny Jump");
            s.rhino = Clips("Rhino Charge");
            s.mole = Clips("Mole Dig");
        });
        // The machine starts in Walk; its first transition goes to Spawn.
        b.Add<BlendimalStateMachine>(m => m.NextState = BlendimalStateMachine.PossibleStates.Spawn);
        b.Add<BlendimalStateWinning>();
        b.Add<BlendimalStateWalk>();
        b.Add<BlendimalStateJump>();
        GameObject dust = Obj("ChargeDust");
        // The dust emitter starts with emit off.
        dust.Add<ParticleEmitter>(e => e.emit = false);
        b.Add<BlendimalStateCharge>(c => c.ChargeDust = Engine.Prefab(dust));
        b.Add<BlendimalStateDig>(d => d.dustPrefab = Particles("DigDust"));
        b.Add<BlendimalStateFall>();
        b.Add<BlendimalStateWait>();
        b.Add<BlendimalStateFly>();
        b.Add<BlendimalStateExplode>();
        b.Add<BlendimalStateSpawn>();
        // The nose sits on layer 15, which ignores diggable ground (layer 9), so digging does not turn
        // the blendimal; the toe feels every ground.
        GameObject nose = Obj("Nose", b.transform, 0, 0.9f, 1.15f).Box(0.8f, 0.6f, 0.3f, 0, true);
        nose.layer = 15;
        nose.Add<SubscribableTrigger>();
        // The Toe trigger is centered on the creature's origin and keeps the default layer.
        Obj("Toe", b.transform).Box(0.8f, 0.3f, 1.6f, 0, true).Add<SubscribableTrigger>();
        return Engine.Prefab(b);
    }

    static GameObject Animal(int kind)
    {
        // Each animal is tagged BaseAnimal, with a 3 x 3 x 3 box lifted by 1.5 so it sits on its
        // origin. Its model has only its own kind's group.
        GameObject a = Obj(KINDS[kind]);
        a.tag = "BaseAnimal";
        a.Box(3, 3, 3, 1.5f);
        Model(a, new[] { KINDS[kind] }, "Idle:2", "Falling", "Laying Down");
        // The ability child is named after its type and gets that component through the
        // non-generic AddComponent, since the type comes from the array.
        Obj(KINDABILITIES[kind].Name, a.transform).AddComponent(KINDABILITIES[kind]);
        Obj("Wait", a.transform).Add<Wait>();
        a.Add<BaseAnimal>();
        return Engine.Prefab(a);
    }

    static GameObject Rock(string name, float x, float y, float z, float w, float h)
    {
        // The collider is 4 deep and lifted by h/2. The three shards stand at h*(i+0.5)/3, so a
        // rock of height 4 has shards at about 0.67, 2 and 3.33.
        GameObject rock = Obj(name, null, x, y, z).Box(w, h, 4, h / 2);
        for (int i = 0; i < 3; i++) Obj(name + " Shard " + (i + 1), rock.transform, 0, h * (i + 0.5f) / 3, 0).Shown("Rock");
        rock.Add<Destructable>(d => d.particles = Particles("RockParticles"));
        return rock;
    }

    // ---------------- scenes ----------------

    static void Language()
    {
        MainCamera(0, 0, 0);
        GameObject flags = Obj("LanguageSelection");
        // A local helper that adds a named child of LanguageSelection carrying a GUITexture with a
        // blank texture of the given size.
        GUITexture Gui(string name, int w, int h) { return Obj(name, flags.transform).Add<GUITexture>(g => g.texture = Tex(name, w, h)); }
        flags.Add<languageSelecten>(l =>
        {
            l.dk = Gui("FlagDK", 200, 120);
            l.en = Gui("FlagEN", 200, 120);
            l.dkTekst = Gui("TextDK", 200, 50);
            l.enTekst = Gui("TextEN", 200, 50);
        });
        // Boxes 10 units in front of the camera, under the flags that languageSelecten lays out.
        Obj("DanishFlag", null, -3.08f, 0.23f, 10).Box(4.6f, 2.8f, 1).Add<LanguageSelection>(s => s.lang = Progress.Language.Danish);
        Obj("EnglishFlag", null, 3.08f, 0.23f, 10).Box(4.6f, 2.8f, 1).Add<LanguageSelection>(s => s.lang = Progress.Language.English);
    }

    static void Credits()
    {
        MainCamera(0, 0, 0);
        Obj("Credits").Add<GUITexture>(g => { g.texture = Tex("Credits", 600, 1600); g.pixelInset = new Rect(212, 0, 600, 1600); })
                      .gameObject.Add<ScrollingText>(s => s.scrollingSpeed = 120);
        Obj("CreditsMenu").Add<CreditsMenu>();
    }

    static void CreatureTest<T>(bool cow) where T : MonoBehaviour
    {
        // Both test scenes get a camera at (0, 2, -10), a spawn point at the origin and the
        // partial creature prefab.
        MainCamera(0, 2, -10).Add<CameraControl>();
        GameObject spawn = Obj("BlendimalSpawnPoint", null, 0, 0, 0);
        GameObject prefab = Creature(false);
        Obj("ExplosionScene").Add<T>(s =>
        {
            // T is generic, so the type tests pick which scene class's fields to fill.
            if (s is BlendimalExplosionScene b) { b.BlendimalSpawnPoint = spawn; b.BlendimalPrefab = prefab; }
            if (s is CowExplosionScene c) { c.BlendimalSpawnPoint = spawn; c.BlendimalPrefab = prefab; }
        });
    }

    static void RockTest()
    {
        MainCamera(0, 2, -10).Add<CameraControl>();
        EnvironmentSounds(null);
        // One rock is placed in the scene and an identical second one becomes the prefab; both are
        // named "Rock".
        GameObject rock = Rock("Rock", 0, 0, 0, 3, 4);
        GameObject prefab = Engine.Prefab(Rock("Rock", 0, 0, 0, 3, 4));
        Obj("ExplosionScene").Add<RockExplosionScene>(s => { s.rock = rock; s.rockPrefab = prefab; });
    }

    static void Level1()
    {
        // The camera sits at z -90, and the blender and environment sounds are its children, so
        // they move with it.
        GameObject cam = MainCamera(0, 5, -90);
        EnvironmentSounds(cam.transform);

        // The blender's parts come first so that their Start runs before the Blender's.
        GameObject blender = Obj("Blender", cam.transform, -8, -50, 70);
        Transform bt = blender.transform;
        GameObject model = Obj("Blender_Model", bt).Shown("Blender");
        // "FULL BLEND" lasts 2.5 s; the other clips last 1 s.
        Anim(model, "Rotation Loop", "Close Lid", "Open Lid", "Button Click", "Rubber Hose", "FULL BLEND:2.5");
        model.Add<BlenderAnimationEvents>();
        Obj("ButtonTrigger", bt, 7, -2, -2).Box(3, 3, 3, 0, true).Add<BlenderButton>();
        Obj("CupBottom", bt, 0, -5, 0).Box(6, 1, 6);
        Obj("BaseSoundTrigger", bt, 0, 1, 0).Box(5, 1, 5, 0, true);
        GameObject spawn = Obj("VictimSpawnPoint", bt, 0, 6, 0);
        Obj("Plane", spawn.transform).Shown("Star");
        spawn.Add<VictimSpawnPoint>();
        Obj("BlenderDisplay", bt, 0, -3, -3).Shown("Display").Add<BlenderDisplay>(d =>
        {
            // Faces(size) makes size+1 textures indexed 0..size; Faces(2) gives "Display 0 of 2",
            // "Display 1 of 2" and "Display 2 of 2".
            Texture[] Faces(int size) { return Enumerable.Range(0, size + 1).Select(i => (Texture)Tex("Display " + i + " of " + size)).ToArray(); }
            d.texturesForBlenderSize1 = Faces(1);
            d.texturesForBlenderSize2 = Faces(2);
            d.texturesForBlenderSize3 = Faces(3);
            d.texturesForBlenderSize4 = Faces(4);
        });
        GameObject vortex = Obj("BlenderVortex");
        vortex.Add<BlenderVortex>();
        blender.Add<Blender>(b =>
        {
            // Animal is called once per kind index, giving one prefab per kind, in the same order
            // as the positions and the counts.
            b.availableAnimalTypes = Enumerable.Range(0, KINDS.Length).Select(Animal).ToArray();
            b.availableAnimalPositions = new[] { new Vector2(-26, 10), new Vector2(-18, 10), new Vector2(-26, 2), new Vector2(-18, 2), new Vector2(-22, -6) };
            // ToArray hands the component its own copy of the counts, leaving KINDCOUNTS
            // unchanged.
            b.availableAnimalCounts = KINDCOUNTS.ToArray();
            b.blenderVortex = Engine.Prefab(vortex);
            b.blendimalPrototype = Creature(true);
            b.BlenderSize = 2;
        });

        // UserInterfaceTextures is passed as Add's setter and fills the textures before the next
        // component is added.
        cam.Add<UserInterface>(UserInterfaceTextures);
        cam.Add<CameraControl>();
        Music("SoundManagerTmp");
        // The fade starts fully transparent (alpha 0) over a 1024 x 768 inset.
        Obj("BackgroundFade").Add<GUITexture>(g => { g.texture = Tex("BackgroundFade", 32, 32); g.color = new Color(0, 0, 0, 0); g.pixelInset = new Rect(0, 0, 1024, 768); })
                             .gameObject.Add<BackgroundFader>();
        GameObject exit = Obj("BlenderExit", null, 0, 6, 0);
        exit.tag = "BlenderExit";
        // The tube's animation does not play when the scene starts.
        Anim(Obj("PoopTube", exit.transform), "PoopTube.com").playAutomatically = false;
        GameObject listener = Obj("AudioListener", exit.transform);
        listener.Add<AudioListener>();
        listener.Add<AudioListenerScript>();
        exit.Add<BlenderExit>();
        Obj("LoserTaunt").Add<LoserTaunt>(t => t.taunt = Tex("LoserTaunt", 400, 200));
        Obj("LevelBorders", null, -17.5f, 5, 0).Add<LevelBorders>(l => l.size = new Vector2(155, 40));
        Obj("Background").Add<GUITexture>(g => { g.texture = Tex("Sky", 1024, 768); g.pixelInset = new Rect(-512, -384, 1024, 768); })
                         .gameObject.Add<Background>();
        Obj("Hills", null, 0, 0, 40).Shown("Hills").Add<Parralax>(p => p.speed = 0.8f);
        Obj("Trees", null, 0, 0, 20).Shown("Trees").Add<Parralax>(p => p.speed = 0.5f);
        Obj("Cursor").Add<Cursor>(c => c.texture = Tex("Cursor", 32, 32));
        Obj("TutorialText", null, -4, 3, 2).Shown("Tutorial").Add<TutorialText>();
        GameObject flower = Obj("Flower", null, 8, 0, 3).Shown("Flower");
        Anim(flower, "Sway:2");
        flower.Add<RandomAnimationTimePlayer>();
        Obj("GridMarker", null, 3.3f, 7.6f, 5).Add<SnapToGrid>();

        // Start: ground from the pit to the dirt, the button and the door it opens.
        Obj("Ground", null, -12, -2, 0).Box(56, 4, 4).Shown("Ground").Add<BoxColliderDraw>(d => { d.AlwaysDrawCollider = true; d.GizmoColor = Color.green; });
        GameObject door = Obj("Door", null, -14, 0, 0);
        GameObject doorModel = Obj("Model", door.transform);
        // The four door parts are stacked 1.25 apart, at y 0.625, 1.875, 3.125 and 4.375. The
        // collider below, 7.5 high and centered at 3.75, spans y 0..7.5.
        for (int i = 1; i <= 4; i++) Obj("MECHANICALDOOR_DOOR_PART_00" + i, doorModel.transform, 0, 0.625f + 1.25f * (i - 1), 0).Shown("Door");
        Obj("DoorCollider", door.transform, 0, 3.75f, 0).Box(1, 7.5f, 4);
        Door doorControl = door.Add<Door>();
        GameObject lamp = Obj("Lamp", null, -10, 6, 5);
        Obj("Point light", lamp.transform).Add<Light>();
        Obj("polySurface2", Obj("Blendimal_asset_sirene_IA_v001", lamp.transform).transform).Shown("Glass");
        Lamp lampControl = lamp.Add<Lamp>();
        GameObject platform = Obj("MovingPlatform", null, -4, 8, 5).Box(4, 0.5f, 2).Shown("Platform");
        platform.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
        platform.Add<PlatformMatchVisualAid>(a => { a.Point1 = new Vector2(-0.5f, 0); a.Point2 = new Vector2(0.5f, 0); a.Point1Color = Color.red; a.Point2Color = Color.green; });
        MovingObject mover = platform.Add<MovingObject>(m =>
        {
            // Positions and Pauses have one entry per point, three each. Both platforms start
            // stopped.
            m.Positions = new[] { new Vector3(6, 0, 0), new Vector3(6, 4, 0), Vector3.zero };
            m.Pauses = new[] { 1f, 0.5f, 1f };
            m.Speed = 4;
            m.Stopped = true;
            m.GizmoColor = Color.blue;
        });
        GameObject lift = Obj("StoppingPlatform", null, -2, 12, 5).Box(3, 0.5f, 2).Shown("Platform");
        lift.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
        MovingObject stepper = lift.Add<MovingObject>(m =>
        {
            m.Positions = new[] { new Vector3(4, 0, 0), new Vector3(4, 3, 0), Vector3.zero };
            // Three zero pauses, one per position.
            m.Pauses = new float[3];
            m.Speed = 4;
            m.Stopped = true;
            m.StopAtPoints = true;
            m.GizmoColor = Color.magenta;
        });
        MovingObjectCircle circle = Obj("CirclingObject", null, 6, 10, 5).Shown("Circle").Add<MovingObjectCircle>(c =>
        {
            c.PathCenter = new Vector3(4, 10, 5);
            c.PathRadius = 2;
            c.Speed = 1;
            c.GizmoColor = Color.red;
        });
        // The 2 x 1 x 3 trigger is lifted by 0.5, so it covers y 0..1 above the button's origin.
        GameObject button = Obj("Button", null, -6, 0, 0).Box(2, 1, 3, 0.5f, true);
        Obj("pCylinder1", Obj("BUTTEN_MASTER_UPDATER", button.transform).transform, 0, 1.35f, 0).Shown("Button");
        button.Add<Button>(b =>
        {
            b.color = Button.Buttoncolor.Green;
            b.redMaterial = Mat("Button Red");
            b.greenMaterial = Mat("Button Green");
            b.yellowMaterial = Mat("Button Yellow");
            b.blueMaterial = Mat("Button Blue");
            // ObjectsToManipulate and Manipulations pair up by index: the door activates, the lamp
            // deactivates, the moving platform activates, the circler toggles and the stopping
            // platform activates. Both arrays must keep the same length and order.
            b.ObjectsToManipulate = new ButtonControl[] { doorControl, lampControl, mover, circle, stepper };
            b.Manipulations = new[] { ButtonControl.Action.Activate, ButtonControl.Action.Deactivate, ButtonControl.Action.Activate, ButtonControl.Action.Toggle, ButtonControl.Action.Activate };
            b.Multiuse = true;
        });

        // A rock in reach of the cow's blast, beside the path.
        Rock("SmallRock", 6, 0, 3, 2, 2);

        // Left: the rock that only a charge breaks, the pit with its kill zone and swing, the goal.
        GameObject rock = Rock("ChargeRock", -28, 0, 0, 3, 4);
        // The 8 x 4 x 4 trigger is centered at (2.5, 2) from the rock at x -28, so it spans x
        // -29.5..-21.5 and y 0..4.
        Obj("ChargeTrigger", rock.transform).Box(8, 4, 4, 2, true, 2.5f)
            .Add<ChargeTrigger>(t => { t.Target = rock.GetComponent<Destructable>(); t.particles = Particles("ChargeParticles"); });
        // The 6-wide kill zone at x -43 spans x -46..-40. This fills exactly the gap between
        // Ground, which ends at -40, and Ground2, which starts at -46.
        Obj("KillZone", null, -43, -10, 0).Box(6, 4, 6, 0, true).Add<KillZone>();
        GameObject swing = Obj("Swing", null, -37.5f, -0.25f, 0).Box(5, 0.5f, 4).Shown("Swing");
        swing.Add<BezierPath>(p =>
        {
            // The path starts at the swing's own position, dips through (-43, -4) above the kill
            // zone and ends at (-48.5, -0.25), over Ground2.
            p.Points = new[] { new Vector3(-37.5f, -0.25f, 0), new Vector3(-43, -4, 0), new Vector3(-48.5f, -0.25f, 0) };
            p.Speed = 1;
            p.positionOnPath = -Mathf.PI / 2;
        });
        Obj("Grapper", swing.transform).Box(5, 2, 4, 1.25f, true).Add<BlendimalGrapper>();
        // Centered at -70.5 and 49 wide, Ground2 spans x -95..-46.
        Obj("Ground2", null, -70.5f, -2, 0).Box(49, 4, 4).Shown("Ground");
        // The goal trigger is 4 x 4 x 4 and lifted by 2, so it stands on the ground at x -70.
        GameObject goal = Obj("Goal", null, -70, 0, 0).Box(4, 4, 4, 2, true);
        GameObject ramp = Obj("RAMP_UPDATER", goal.transform);
        Anim(ramp, "Idle", "Launch:5");
        Obj("RAMP_ANIMATION_RIG_IMPORT:CHAIR_CONTROL_CURVE", ramp.transform, 0, 2, 0);
        Obj("Flame", goal.transform).Add<ParticleEmitter>(e => { e.emit = false; e.localVelocity = new Vector3(5, 0, 0); });
        goal.Add<Goal>(g =>
        {
            g.GoldMedalTime = 25;
            g.SilverMedalTime = 40;
            g.BronzeMedalTime = 60;
            g.goldTexture = Tex("Gold Medal");
            g.silverTexture = Tex("Silver Medal");
            g.bronzeTexture = Tex("Bronze Medal");
        });

        // Right: diggable dirt (layer 9) under a wall that only digging passes, then more ground.
        GameObject dirt = Obj("DiggableGround", null, 28, -4, 0).Box(1, 1, 1);
        dirt.layer = 9;
        dirt.transform.localScale = new Vector3(24, 8, 4);
        // The dirt children inherit the 24 x 8 x 4 scale, and their textures are 128 square.
        Obj("BackGround", dirt.transform).Shown("Dirt Background", 128);
        Obj("DiggableLayer", dirt.transform).Shown("Dirt", 128);
        GameObject dig = Obj("DigTrigger", dirt.transform).Box(1, 1.5f, 1, 0.25f, true);
        dig.tag = "DigTrigger";
        dig.Add<DigTrigger>();
        dig.Add<DigTriggerAlpha>(d => { d.particles = Particles("DirtParticles"); });
        // The wall's 6-high box is centered on its origin at y 3, so it spans y 0..6 on top of the
        // dirt.
        Obj("DigWall", null, 28, 3, 0).Box(1, 6, 4).Shown("Wall");
        Obj("Ground3", null, 50, -2, 0).Box(20, 4, 4).Shown("Ground");
    }

    static void UserInterfaceTextures(UserInterface ui)
    {
        // Every public texture field gets a blank texture named after it; the bar's buttons are square.
        foreach (var f in typeof(UserInterface).GetFields().Where(f => f.FieldType == typeof(Texture)))
        {
            // Only fields declared exactly as Texture are filled. Overlay fields get 1024 x 768
            // textures and all others 128 x 128.
            bool overlay = f.Name.Contains("Overlay") || f.Name == "menuOverlay";
            f.SetValue(ui, Tex(f.Name, overlay ? 1024 : 128, overlay ? 768 : 128));
        }
        // These two assignments run after the loop, so they override whatever the loop gave these
        // fields.
        ui.guiContainerTexture = Tex("guiContainerTexture", 1024, 100);
        ui.blinkingTexture = Tex("blinkingTexture", 96, 96);
    }
}
