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
