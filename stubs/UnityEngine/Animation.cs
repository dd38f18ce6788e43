// Stand-in for the Unity engine: Animation and ParticleSystem play from their start and finish on
// the next frame.
namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		private int _playFrame = -1;
		private void Awake() { Play(); }
		public bool Play() { _playFrame = Time.frameCount; return true; }
		public bool isPlaying { get { return _playFrame == Time.frameCount; } }
	}

	public sealed class ParticleSystem : Component
	{
		private int _playFrame = -1;
		private void Awake() { Play(); }
		public void Play() { _playFrame = Time.frameCount; }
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
	}
}
