// Replacement for NGUI's EventDelegate: a target and the name of its method, called by reflection
// (private methods too). Two delegates are equal when their target and method name are.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;
	GameObject mParameter;

	public EventDelegate()
	{
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public MonoBehaviour target
	{
		get { return mTarget; }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { mMethodName = value; }
	}

	// the method is called with the given object as its argument
	public void SetEx(MonoBehaviour target, string methodName, GameObject parameter)
	{
		mTarget = target;
		mMethodName = methodName;
		mParameter = parameter;
	}

	public bool Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
			return false;
		MethodInfo m = MonoBehaviour.FindMethod(mTarget.GetType(), mMethodName);
		if (m == null)
		{
			Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
			return false;
		}
		mTarget.CallMethod(m, mParameter);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
			del?.Execute();
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (!list.Exists(d => d == del))
			list.Add(del);
	}

	public static bool operator ==(EventDelegate a, EventDelegate b)
	{
		if (ReferenceEquals(a, b))
			return true;
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			return false;
		return a.mTarget == b.mTarget && a.mMethodName == b.mMethodName;
	}

	public static bool operator !=(EventDelegate a, EventDelegate b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is EventDelegate d && this == d;
	}

	public override int GetHashCode()
	{
		return mMethodName == null ? 0 : mMethodName.GetHashCode();
	}
}
