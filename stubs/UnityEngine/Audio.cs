// Stand-in for the Unity engine: audio. Nothing sounds; sources keep their state and their play position
// advances with game time, and every Play/PlayOneShot is recorded in Engine.sounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioReverbPreset
    {
        Off = 0, Generic = 1, PaddedCell = 2, Room = 3, Bathroom = 4, Livingroom = 5, Stoneroom = 6, Auditorium = 7,
        Concerthall = 8, Cave = 9, Arena = 10, Hangar = 11, Hallway = 13, StoneCorridor = 14, Alley = 15,
        Forest = 16, City = 17, Mountains = 18, Quarry = 19, Plain = 20, ParkingLot = 21, SewerPipe = 22, Underwater = 23, User = 27
    }

    public sealed class AudioClip : Object
    {
        public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        /// <summary>
        /// The stream argument is ignored. The clip keeps no sample data, only the name, sample
        /// count, channels and frequency it is given, whereas a clip made by Unity's Create holds
        /// audio data.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
        // Not Unity's: a blank clip of the given length in seconds.
        public static AudioClip Blank(string name, float seconds) { return Create(name, (int)Math.Round(seconds * 44100), 1, 44100, false); }
    }

    public struct OneShot
    {
        public AudioClip clip;
        public float volumeScale;
        public override string ToString() { return (clip != null ? clip.name : "null") + " x" + volumeScale; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, panLevel = 1f, dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f;
        public bool loop, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        [NoCopy] bool playing, paused;
        [NoCopy] float mTime, delay;
        [NoCopy] public List<OneShot> oneShots = new List<OneShot>();
        public OneShot lastOneShot { get { return oneShots.Count > 0 ? oneShots[oneShots.Count - 1] : default(OneShot); } }

        public bool isPlaying { get { return playing && !paused && clip != null; } }
        public float time { get { return mTime; } set { mTime = clip != null ? Mathf.Clamp(value, 0, clip.length) : value; } }
        public int timeSamples
        {
            get { return clip != null ? Math.Min((int)(mTime * clip.frequency), Math.Max(0, clip.samples - 1)) : 0; }
            set { mTime = clip != null && clip.frequency > 0 ? value / (float)clip.frequency : 0; }
        }

        public void Play()
        {
            if (clip == null) return;
            if (!paused) mTime = 0;
            playing = true; paused = false; delay = 0;
            Engine.sounds.Add("play " + clip.name + " @" + name + " volume " + volume);
        }
        public void Stop() { playing = false; paused = false; mTime = 0; }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c == null) return;
            oneShots.Add(new OneShot { clip = c, volumeScale = volumeScale });
            Engine.sounds.Add("oneshot " + c.name + " @" + name + " volume " + volume * volumeScale);
        }

        internal override void EngineAwake() { if (playOnAwake && clip != null && !playing) Play(); }
        internal override void EngineUpdate(float dt)
        {
            if (!playing || paused || clip == null) return;
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
            // A negative pitch still moves the position forward, by its absolute value. In Unity a
            // negative pitch plays the clip backwards.
            mTime += dt * Math.Abs(pitch);
            float len = clip.length;
            if (mTime < len) return;
            if (loop && len > 0) mTime %= len;
            else { playing = false; mTime = 0; }
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
    public sealed class AudioLowPassFilter : Behaviour { }
    public sealed class AudioEchoFilter : Behaviour { }
    public sealed class AudioReverbFilter : Behaviour
    {
        public AudioReverbPreset reverbPreset = AudioReverbPreset.User;
    }
}
