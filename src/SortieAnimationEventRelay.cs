using UnityEngine;

/// <summary>
/// Sits on the result prefab's animated part and passes its animation event on to the result screen.
/// </summary>
public class SortieAnimationEventRelay : MonoBehaviour
{
	public ISortieResultMessageTarget resultReceiver;

	// The shake event of the grade's animation.
	private void OnShake()
	{
		if ( resultReceiver != null ) {
			resultReceiver.ProcessOnShake();
		}
	}
}
