/*
 * Runs one current state and a list of global states for the BaseUnit on the same GameObject.
 * SetCurrentState only queues a state. The next Update drains the queue in order, exiting the old
 * state and entering each new one, then runs Execute on the current state and on every global
 * state. A current state whose Execute returns false is exited and cleared. Global states are
 * entered as soon as they are added, but they are removed only at the end of a frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StateMachine : MonoBehaviour
{
	private BaseUnit mOwner;

	private IFSM m_CurrentState;

	protected List<IFSM> m_CurrentQueue = new List< IFSM >();

	protected List<IFSM> m_GlobalState = new List<IFSM>();

	public BaseUnit owner
	{
		get
		{
			if( mOwner == null )
				mOwner = GetComponent< BaseUnit >();

			return mOwner;
		}
	}

	public IFSM _CurrentState { get { return m_CurrentState; } }

	public string _CurrentStateName { get { return m_CurrentState == null ? string.Empty : m_CurrentState.ToString(); } }

	protected virtual void Update()
	{
		// When several states are queued in one frame, each one in between is entered and then
		// exited at once, and only the last stays current.
		while( m_CurrentQueue.Count > 0 )
		{
			if( m_CurrentState != null )
				m_CurrentState.Exit();

			m_CurrentState = m_CurrentQueue[ 0 ];
			m_CurrentState.Enter();

			m_CurrentQueue.RemoveAt( 0 );
		}

		if( m_CurrentState != null )
		{
			if( !m_CurrentState.Execute() )
			{
				m_CurrentState.Exit();
				m_CurrentState = null;
			}
		}

		foreach( IFSM s in m_GlobalState )
		{
			if( s != null )
				s.Execute();
		}
	}

	public void SetCurrentState( IFSM state, object data = null )
	{
		if( state == null )
			return;

		state.SetOwner( this.owner );
		state.SetData( data );

		m_CurrentQueue.Add( state );
	}

	protected void AddGlobalState( IFSM state, object data = null )
	{
		if( state == null )
			return;

		state.SetOwner( this.owner );
		state.SetData( data );
		state.Enter();

		m_GlobalState.Add( state );
	}

	public void RemoveGlobalState( IFSM state )
	{
		IFSM fsm = m_GlobalState.Find( r => r == state );

		if( fsm != null )
			StartCoroutine( coRemoveGlobalState( fsm ) );
	}

	/// <summary>
	/// Removal waits for end of frame because a global state's Execute can ask to be removed while
	/// Update's foreach is walking m_GlobalState, and changing a List during foreach throws.
	/// </summary>
	private IEnumerator coRemoveGlobalState( IFSM state )
	{
		yield return new WaitForEndOfFrame();

		if( state != null )
		{
			state.Exit();
			m_GlobalState.Remove( state );
		}
	}

	public bool HaveGlobalState( string name )
	{
		return m_GlobalState.Find( r => r.GetName() == name ) != null;
	}

	public IFSM GetGlobalState( string name )
	{
		return m_GlobalState.Find( r => r.GetName() == name );
	}
}
