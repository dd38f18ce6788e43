// Stand-in for the Unity engine: colliders. Nothing is hit-tested here; a collider only keeps
// whether it is enabled.
namespace UnityEngine
{
	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}
}
