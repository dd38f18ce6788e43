using UnityEngine.EventSystems;

/// <summary>
/// Derives from IEventSystemHandler so ProcessOnShake can be sent through Unity's ExecuteEvents.
/// </summary>
public interface ISortieResultMessageTarget : IEventSystemHandler
{
	void ProcessOnShake();
}
