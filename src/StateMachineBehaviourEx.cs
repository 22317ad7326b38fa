using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public abstract class StateMachineBehaviourEx<T>: StateMachineBehaviourEx {
	
	public T activeState
	{
		set
		{
			currentState = value;
		}
		get
		{
			// Throws InvalidCastException if currentState holds something that is not a T.
			return (T)currentState;
		}
	}
}

/// <summary>
/// A state machine driven by method names. Setting currentState calls the old state's
/// X_ExitState and then the new state's X_EnterState (started as a coroutine when it returns
/// IEnumerator); while a state lasts, its X_Update runs every frame and its X_FixedUpdate every
/// physics step. Setting the same state again exits and re-enters it.
/// </summary>
public abstract class StateMachineBehaviourEx : MonoBehaviour {

	private object _state;
	private Action _update;
	private Action _fixedUpdate;

	public virtual object currentState
	{
		set
		{
			ChangeState(value);
		}
		get
		{
			return _state;
		}
	}

	/// <summary>
	/// Clears the state without calling any exit method, so the next assignment starts afresh.
	/// </summary>
	public void Init()
	{
		_state = null;
		_update = null;
		_fixedUpdate = null;
	}

	private void ChangeState(object value)
	{
		object oldState = _state;

		// The new state is stored before its enter method runs, because that method may change
		// the state again at once.
		_state = value;
		_update = (Action)StateMethod(value, "_Update", typeof(Action));
		_fixedUpdate = (Action)StateMethod(value, "_FixedUpdate", typeof(Action));

		if (oldState != null)
			RunStateMethod(oldState, "_ExitState");
		RunStateMethod(value, "_EnterState");
	}

	private void RunStateMethod(object state, string suffix)
	{
		Func<IEnumerator> routine = (Func<IEnumerator>)StateMethod(state, suffix, typeof(Func<IEnumerator>));
		if (routine != null)
		{
			StartCoroutine(routine());
			return;
		}
		Action action = (Action)StateMethod(state, suffix, typeof(Action));
		if (action != null)
			action();
	}

	/// <summary>
	/// Looks from the most derived class down, so a state method declared again in a subclass wins.
	/// Returns null when there is no such method with the delegate's return type.
	/// </summary>
	private Delegate StateMethod(object state, string suffix, Type delegateType)
	{
		if (state == null)
			return null;

		string methodName = state.ToString() + suffix;
		Type returnType = delegateType.GetMethod("Invoke").ReturnType;
		for (Type type = GetType(); type != typeof(StateMachineBehaviourEx); type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method != null)
				return method.ReturnType == returnType ? Delegate.CreateDelegate(delegateType, this, method) : null;
		}
		return null;
	}

	private void Update()
	{
		if (_update != null)
			_update();
	}

	private void FixedUpdate()
	{
		if (_fixedUpdate != null)
			_fixedUpdate();
	}
}
