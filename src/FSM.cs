using System.Collections;
using UnityEngine;

/// <summary>
/// A state machine whose states are coroutines of the owner: Run starts one, and a state's
/// context.Change ends it and starts the next.
/// </summary>
public class FSM<T> where T : MonoBehaviour
{
	public delegate IEnumerator State( FSMContext<T> context );

	private readonly T _owner;
	private readonly FSMContext<T> _context;
	private Coroutine _running;

	public FSM( T owner )
	{
		_owner = owner;
		_context = new FSMContext<T>( this );
	}

	public void Run( State state )
	{
		if ( _running != null ) {
			_owner.StopCoroutine( _running );
		}
		_running = _owner.StartCoroutine( state( _context ) );
	}
}

/// <summary>
/// What a state of an FSM holds: the way to the next state.
/// </summary>
public class FSMContext<T> where T : MonoBehaviour
{
	private readonly FSM<T> _fsm;

	public FSMContext( FSM<T> fsm )
	{
		_fsm = fsm;
	}

	public void Change( FSM<T>.State state )
	{
		_fsm.Run( state );
	}
}
