using UnityEngine.EventSystems;

/// <summary>
/// Derives from IEventSystemHandler so Unity's ExecuteEvents can deliver ProcessOnSwitchState to
/// it.
/// </summary>
public interface ISortiePartyConfirmMessageTarget : IEventSystemHandler
{
	void ProcessOnSwitchState();
}
