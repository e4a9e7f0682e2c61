// Stand-in for NGUI: EventDelegate, a method without parameters on a target, kept with the prefab (a button's On Click).
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			if (d.mTarget != null) d.mTarget.GetType().GetMethod(d.mMethodName, Type.EmptyTypes).Invoke(d.mTarget, null);
	}
}
