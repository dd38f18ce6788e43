// Stand-in for the Unity engine: Animation and ParticleSystem play from their start and finish on
// the next frame; AnimationCurve interpolates its keys; Mathf; the value types.
using System;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		private int _playFrame = -1;
		private void Awake() { Play(); }
		public bool Play() { _playFrame = Time.frameCount; return true; }
		/// <summary>
		/// True only during the frame in which Play was last called, and Play always returns true;
		/// in Unity, isPlaying stays true while a clip runs, and Play returns false when there is
		/// no clip.
		/// </summary>
		public bool isPlaying { get { return _playFrame == Time.frameCount; } }
		// The clip played last, or queued to follow it.
		public string clip { get; private set; }
		public bool Play(string name) { clip = name; return Play(); }
		public void PlayQueued(string name) { clip = name; }
		public void Stop() { _playFrame = -1; }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		// Straight lines between the keys; before the first and after the last, their values.
		public float Evaluate(float time)
		{
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			return keys[keys.Length - 1].value;
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public sealed class ParticleSystem : Component
	{
		private int _playFrame = -1;
		private void Awake() { Play(); }
		public void Play() { _playFrame = Time.frameCount; }
		/// <summary>
		/// As with Animation here, this is true only during the frame of the last Play; in Unity it
		/// stays true while the particles live.
		/// </summary>
		public bool isPlaying { get { return _playFrame == Time.frameCount; } }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}
}
