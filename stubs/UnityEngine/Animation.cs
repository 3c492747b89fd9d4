// Stand-in for the Unity engine: legacy animation. Nothing moves; states advance in time and clip events
// are sent to the GameObject when playback passes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public Object objectReferenceParameter;
        public AnimationEvent() { }
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> evs = new List<AnimationEvent>();
        public AnimationClip() { name = ""; }
        // Settable here so a host can make a blank clip of a given length (Unity reads it from the curves).
        public float length { get; set; }
        public WrapMode wrapMode;
        public void AddEvent(AnimationEvent e) { evs.Add(e); evs.Sort((a, b) => a.time.CompareTo(b.time)); }
        public AnimationEvent[] events { get { return evs.ToArray(); } set { evs.Clear(); foreach (var e in value) AddEvent(e); } }
    }

    public sealed class AnimationState
    {
        internal Animation owner;
        internal bool fresh;
        public string name;
        public AnimationClip clip { get; internal set; }
        public float speed = 1f, weight, time;
        public int layer;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [NoCopy] List<AnimationState> states = new List<AnimationState>();
        List<KeyValuePair<string, AnimationClip>> clips = new List<KeyValuePair<string, AnimationClip>>();
        public AnimationClip clip;
        public bool playAutomatically = true, animatePhysics;
        public AnimationCullingType cullingType;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip c, string name)
        {
            if (c == null) return;
            RemoveClip(name);
            clips.Add(new KeyValuePair<string, AnimationClip>(name, c));
            states.Add(new AnimationState { owner = this, name = name, clip = c, wrapMode = c.wrapMode });
        }
        public void RemoveClip(string name) { states.RemoveAll(s => s.name == name); clips.RemoveAll(p => p.Key == name); }

        AnimationState StateFor(AnimationClip c)
        {
            if (c == null) return null;
            var s = states.Find(x => x.clip == c);
            if (s == null) { AddClip(c, c.name); s = this[c.name]; }
            return s;
        }
        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { var s = StateFor(clip); return s != null && Play(s.name, mode); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            var s = this[name];
            if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            foreach (var o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0; }
            if (!s.enabled) { s.enabled = true; s.time = 0; s.fresh = true; }
            s.weight = 1f;
            return true;
        }
        /// <summary>
        /// Blend only enables and rewinds a state that is stopped. It leaves the weight as it is
        /// and fades nothing. Unity's Blend instead moves the weight toward a target (1 by default)
        /// over a fade length (0.3 seconds by default).
        /// </summary>
        public void Blend(string name) { var s = this[name]; if (s != null && !s.enabled) { s.enabled = true; s.time = 0; s.fresh = true; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

        internal override void EngineAwake()
        {
            if (clip != null) StateFor(clip);
            if (playAutomatically && clip != null) Play();
        }

        internal override void AfterClone()
        {
            var old = clips;
            clips = new List<KeyValuePair<string, AnimationClip>>();
            states = new List<AnimationState>();
            foreach (var p in old) AddClip(p.Value, p.Key);
        }

        internal override void EngineUpdate(float dt)
        {
            foreach (var s in states.ToArray())
            {
                if (!s.enabled || destroyed) continue;
                float prev = s.time, len = s.length;
                s.time += dt * s.speed;
                // A state left at Default follows its clip's wrap mode as it is now, then the component's.
                var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
                // PingPong is handled the same as Loop: time wraps back to the start on passing
                // the end. Unity instead plays a PingPong clip forward and backward in turn.
                bool loop = mode == WrapMode.Loop || mode == WrapMode.PingPong;
                if (loop && len > 0)
                {
                    float t = s.time;
                    while (t >= len) { Fire(s, prev, len); prev = 0; s.fresh = true; t -= len; }
                    s.time = t;
                    Fire(s, prev, t);
                }
                else if (s.time >= len && mode != WrapMode.ClampForever)
                {
                    Fire(s, prev, len);
                    s.enabled = false;
                    s.time = 0;
                }
                else Fire(s, prev, Math.Min(s.time, len));
                s.fresh = false;
            }
        }

        // Sends the events of the clip with time in (from, to], or [from, to] on a fresh start.
        void Fire(AnimationState s, float from, float to)
        {
            if (s.clip == null || s.speed < 0) return;
            foreach (var e in s.clip.events)
            {
                bool inside = e.time <= to && (e.time > from || (s.fresh && e.time >= from));
                if (!inside || string.IsNullOrEmpty(e.functionName) || !Alive(gameObject)) continue;
                object arg = e.stringParameter != null ? e.stringParameter : (object)e.objectReferenceParameter;
                var target = arg ?? (object)e;
                if (!Engine.Send(gameObject, e.functionName, target) && target != null) Engine.Send(gameObject, e.functionName, null);
            }
            s.fresh = false;
        }
    }
}
