// Stand-in for the Unity engine (UnityEngine): legacy Animation - states per clip, wrap modes, clip events; AudioSource.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent
	{
		public float time;
		public string functionName, stringParameter;
		public Object objectReferenceParameter;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class TrackedReference { }

	public class AnimationState : TrackedReference
	{
		internal string queued;
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time, speed = 1, weight;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		public bool animateOnlyIfVisible = true;
		[NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips) Add(c, c.name);
				}
				return states;
			}
		}
		AnimationState Add(AnimationClip c, string name)
		{
			return States[name] = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode };
		}
		// A state for every asked name: a clip the scene did not give is a blank one second long.
		public AnimationState this[string name]
		{
			get { AnimationState s; return States.TryGetValue(name, out s) ? s : Add(new AnimationClip { name = name }, name); }
		}
		public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }

		public bool IsPlaying(string name) { AnimationState s; return States.TryGetValue(name, out s) && s.enabled; }

		// stops the other states of its layer
		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in States.Values)
				if (o != s && o.layer == s.layer) Stop(o);
			if (!s.enabled) s.time = 0;
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
		// Plays once the states of its layer have stopped.
		public void CrossFadeQueued(string name)
		{
			AnimationState s = this[name];
			AnimationState busy = null;
			foreach (AnimationState o in States.Values) if (o != s && o.enabled && o.layer == s.layer) busy = o;
			if (busy == null) Play(name); else busy.queued = name;
		}
		public void Blend(string name, float targetWeight = 1, float fadeLength = 0.3f)
		{
			AnimationState s = this[name];
			s.enabled = true;
			s.weight = targetWeight;
		}
		public void Stop(string name) { Stop(this[name]); }
		static void Stop(AnimationState s) { s.enabled = false; s.time = 0; s.weight = 0; s.queued = null; }
		public void Sample() { }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in new List<AnimationState>(States.Values))
			{
				if (!s.enabled) continue;
				float from = s.time, to = s.time + dt * s.speed, len = s.length;
				s.time = to;
				Fire(s, from, to, len);
				WrapMode mode = s.wrapMode == WrapMode.Default ? WrapMode.Once : s.wrapMode;
				if ((mode == WrapMode.Once) && (to >= len || to < 0))
				{
					string next = s.queued;
					Stop(s);
					if (next != null) Play(next);
				}
				else if (mode == WrapMode.ClampForever) s.time = Mathf.Clamp(to, 0, len);
			}
		}
		// clip events whose time lies in (from, to], counted on the looped time line
		void Fire(AnimationState s, float from, float to, float len)
		{
			if (s.clip.events.Count == 0 || to <= from || len <= 0) return;
			float start = Mathf.Floor(from / len) * len;
			for (float cycle = start; cycle <= to; cycle += len)
				foreach (AnimationEvent e in s.clip.events.ToArray())
				{
					float at = cycle + e.time;
					// the game's handlers take the event's object reference
					if (at > from && at <= to && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || cycle == 0))
						Engine.Send(gameObject, e.functionName, e.objectReferenceParameter);
				}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		[NonSerialized] float startedAt = float.NegativeInfinity;
		public bool isPlaying { get { return clip != null && (loop ? startedAt > float.NegativeInfinity : Time.time - startedAt < clip.length / Mathf.Max(pitch, 0.01f)); } }
		public void Play()
		{
			startedAt = Time.time;
			Console.WriteLine("sound: " + (clip != null ? clip.name : "(none)"));
		}
	}

}
