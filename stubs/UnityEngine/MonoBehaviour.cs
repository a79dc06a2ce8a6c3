// Stand-in for UnityEngine.MonoBehaviour: the message methods as Unity orders them, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal int m_ReadyFrame;
		internal float m_ResumeAt;
		internal Coroutine m_WaitFor;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		bool m_OnEnableCalled;

		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						if (found == null || m.GetParameters().Length < found.GetParameters().Length)
							found = m;
					}
				}
			}
			s_Methods[(type, name)] = found;
			return found;
		}

		internal object CallMethod(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				return m.Invoke(m.IsStatic ? null : this, args);
			}
			catch (TargetInvocationException e)
			{
				Engine.ReportException(e.InnerException ?? e);
				return null;
			}
		}

		// a Unity message (Awake, Start, Update, ...)
		internal void Message(string name)
		{
			MethodInfo m = FindMethod(GetType(), name);
			if (m == null)
				return;
			object result = CallMethod(m, null);
			// Any message that returns an enumerator runs as a coroutine here, including Awake and
			// Update, which Unity refuses to run as coroutines.
			if (result is IEnumerator routine)
				StartCoroutine(routine);
		}

		internal bool CallMessage(string name, object value)
		{
			MethodInfo m = FindMethod(GetType(), name);
			if (m == null)
				return false;
			object result = CallMethod(m, value);
			if (result is IEnumerator routine)
				StartCoroutine(routine);
			return true;
		}

		internal void OnActivated()
		{
			if (m_Destroyed)
				return;
			if (!m_Awoken)
			{
				m_Awoken = true;
				Message("Awake");
			}
			if (m_Enabled && !m_OnEnableCalled && gameObject.activeInHierarchy && !m_Destroyed)
			{
				m_OnEnableCalled = true;
				Message("OnEnable");
			}
		}

		internal void OnDeactivated()
		{
			if (m_OnEnableCalled)
			{
				m_OnEnableCalled = false;
				Message("OnDisable");
			}
			Engine.StopCoroutines(this, null);
		}

		internal void OnEnabledChanged()
		{
			if (!gameObject.activeInHierarchy)
				return;
			if (m_Enabled)
				OnActivated();
			else if (m_OnEnableCalled)
			{
				m_OnEnableCalled = false;
				Message("OnDisable");
			}
		}

		internal void OnDestroyed()
		{
			if (m_OnEnableCalled)
			{
				m_OnEnableCalled = false;
				Message("OnDisable");
			}
			if (m_Awoken)
				Message("OnDestroy");
			Engine.StopCoroutines(this, null);
		}

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = FindMethod(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name);
				return null;
			}
			return Engine.StartCoroutine(this, CallMethod(m, value) as IEnumerator, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, c => c.m_MethodName == methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopCoroutines(this, c => c.m_Routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.StopCoroutines(this, c => c == routine);
		}

	}
}
