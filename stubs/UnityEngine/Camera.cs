// Stand-in for the Unity engine: Camera. Nothing is drawn, so it has no members of its own yet.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}
}
