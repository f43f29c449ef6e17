// Stands in for the Unity engine's media parts: Texture2D, GUITexture, AudioClip/AudioSource, Animation/AnimationClip, ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 }
	public enum WrapMode { Once = 1, Loop = 2 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixel(int x, int y, Color c) { }
		public void Apply() { }
		/// <summary>No screen is drawn here: nothing is read.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		/// <summary>No renderer here: a blank placeholder (no bytes).</summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public void Play() { }
		public void Stop() { }
	}

	public class ParticleSystemRenderer : Component
	{
		public float lengthScale = 2f, velocityScale;
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing (nothing is heard).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public void Play() { }
		public void Pause() { }
		public void UnPause() { }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }
	}

	/// <summary>A clip has a length and events; no curves are kept (SampleAnimation changes nothing).
	/// Events: AddEvent(time, functionName[, parameter]) - sent with SendMessage to the playing object when passed.</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Once;
		internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
		internal readonly List<object> eventArgs = new List<object>();
		public void AddEvent(float time, string functionName, object parameter = null)
		{
			events.Add(new KeyValuePair<float, string>(time, functionName));
			eventArgs.Add(parameter);
		}
		public void SampleAnimation(GameObject go, float time) { }
	}

	/// <summary>Legacy Animation: clips by name; the playing clip advances each frame, sends its events and stops at its end (loops with WrapMode.Loop).</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<string> names = new List<string>();
		List<AnimationClip> clips = new List<AnimationClip>();
		string current;
		float time, fired;
		bool playing;

		public void AddClip(AnimationClip c, string name)
		{
			int i = names.IndexOf(name);
			if (i >= 0) { clips[i] = c; return; }
			names.Add(name); clips.Add(c);
			if (string.IsNullOrEmpty(c.name)) c.name = name;
			if (clip == null) clip = c;
		}
		public AnimationClip GetClip(string name) { int i = names.IndexOf(name); return i >= 0 ? clips[i] : null; }
		public bool IsPlaying(string name) { return playing && current == name; }
		public bool Play()
		{
			if (clip == null) return false;
			if (!clips.Contains(clip)) AddClip(clip, clip.name);
			return Play(names[clips.IndexOf(clip)]);
		}
		public bool Play(string name)
		{
			if (GetClip(name) == null) return false;
			current = name; time = 0; fired = -1; playing = true;
			return true;
		}
		public void Stop() { playing = false; }

		internal override void Tick(float dt)
		{
			if (!playing) return;
			AnimationClip c = GetClip(current);
			if (c == null) { playing = false; return; }
			time += dt;
			float end = Math.Min(time, c.length);
			for (int i = 0; i < c.events.Count && playing; i++)
			{
				float t = c.events[i].Key;
				if (t > fired && t <= end) gameObject.SendMessage(c.events[i].Value, c.eventArgs[i], SendMessageOptions.DontRequireReceiver);
			}
			fired = end;
			if (time >= c.length && playing)
			{
				if (c.wrapMode == WrapMode.Loop) { time -= c.length; fired = -1; }
				else playing = false;
			}
		}
	}
}
