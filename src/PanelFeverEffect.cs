using UnityEngine;

/// <summary>
/// The fever effect: shows its text, and when it has played sends the callback to the object given.
/// </summary>
public class PanelFeverEffect : MonoBehaviour
{
	[SerializeField] private UILabel _text = null;

	private GameObject _target;
	private string _callback;
	private float _time;

	public void Initialize( FeverType type, string text, GameObject target, string callback )
	{
		_text.text = text;
		_target = target;
		_callback = callback;
		_time = 0f;
	}

	private void Update()
	{
		_time += Time.deltaTime;
		if ( _target != null && _time >= 0.5f ) {
			GameObject target = _target;
			_target = null;
			NGUITools.Destroy( gameObject );
			target.SendMessage( _callback );
		}
	}
}
