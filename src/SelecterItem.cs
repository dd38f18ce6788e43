/*
 * Holds one labelled choice and, when a drag passes over it, reports its stored index to the
 * owning object.
 */
using UnityEngine;

public class SelecterItem : MonoBehaviour {
	public UILabel _label;

	private GameObject _owner;
	private int _index;

	public string GetText() { return _label.text; }

	void Start() {
	}
	
	void Update() {
	}

	public void Initialize( GameObject owner, string str, int index ) {
		_owner = owner;

		_label.text = str;
		_index = index;
	}

	public void OnDragOver () {
		// The call is resolved by name at run time, not by the compiler.
		_owner.SendMessage ( "SetIndex", _index );
	}

	public void OnDragOut () {
	}
}
