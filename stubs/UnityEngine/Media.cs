// Stand-in for Unity's animation and audio: clips have a name and a length; an Animation plays,
// cross-fades and queues clips by name and advances their time; an AudioSource plays until stopped,
// paused or past its clip's length. Every sound started is printed, in place of the speakers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationClip : Object
    {
        public readonly float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState
    {
        public readonly string name;
        public readonly float length;
        public float time;
        public float speed = 1;
        public WrapMode wrapMode;
        internal AnimationState(string name, float length) { this.name = name; this.length = length; }
        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        Queue<AnimationState> queued = new Queue<AnimationState>();
        AnimationState playing;
        public AnimationClip clip;
        public WrapMode wrapMode;
        public bool playAutomatically = true;

        /// <summary>The state of a clip, or null for a clip this animation does not have.</summary>
        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
        public string Playing { get { return playing?.name; } }

        public void AddClip(AnimationClip added, string name)
        {
            states[name] = new AnimationState(name, added.length);
            if (!clip) clip = added;
        }

        public void Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return; }
            queued.Clear();
            if (playing != s) s.time = 0;
            playing = s;
        }
        /// <summary>
        /// fadeLength is ignored, and the clip switches at once. Unity blends the two clips over
        /// that time.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void PlayQueued(string name)
        {
            if (playing == null) Play(name);
            else if (this[name] != null) queued.Enqueue(this[name]);
        }
        public void CrossFadeQueued(string name, float fadeLength) { PlayQueued(name); }

        internal void Tick(float dt)
        {
            if (playing == null) return;
            playing.time += dt * playing.speed;
            WrapMode mode = playing.wrapMode != WrapMode.Default ? playing.wrapMode : wrapMode;
            if (mode == WrapMode.Loop || playing.time < playing.length) return;
            playing = queued.Count > 0 ? queued.Dequeue() : null;
            if (playing != null) playing.time = 0;
        }

        internal override void Cloned()
        {
            states = states.ToDictionary(p => p.Key, p => p.Value.Copy());
            queued = new Queue<AnimationState>();
            playing = null;
        }
    }

    public class AudioClip : Object
    {
        public readonly float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        bool playing;
        float started;

        /// <summary>
        /// Pitch is not counted, so the clip ends after its length at any pitch. In Unity, pitch
        /// changes the playback speed and so how long the clip plays.
        /// </summary>
        public bool isPlaying { get { return playing && clip && (loop || Engine.unscaledTime - started < clip.length); } }

        public void Play()
        {
            if (!clip) return;
            playing = true;
            started = Engine.unscaledTime;
            Speak(clip);
        }
        public void Stop() { playing = false; }
        /// <summary>
        /// Does the same as Stop here and keeps no position. Unity's Pause lets playback resume
        /// where it left off.
        /// </summary>
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip shot) { if (shot) Speak(shot); }

        void Speak(AudioClip c)
        {
            Engine.Print("[sound] " + c.name + " (" + gameObject.name + (AudioListener.volume > 0 ? "" : ", muted") + ")");
        }

        internal override void Cloned() { playing = false; }
    }
}
