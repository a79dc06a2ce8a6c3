// Stand-in for UnityEngine.Object: names, cloning and destruction at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : (other == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		// ---- cloning ----
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go)
				return CloneGameObject(go, null);
			if (original is Component c)
			{
				GameObject clone = CloneGameObject(c.gameObject, null);
				return clone.GetComponents<Component>()[Array.IndexOf(c.gameObject.GetComponents<Component>(), c)];
			}
			// A TextAsset copy keeps its name unchanged here, where Unity adds "(Clone)".
			if (original is TextAsset t)
				return new TextAsset(t.text) { name = t.name };
			// Any other asset comes back as a new blank instance with no fields copied, unlike
			// Unity, which duplicates the asset's data.
			Object copy = (Object)Activator.CreateInstance(original.GetType());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		static GameObject CloneGameObject(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = CopyTree(original, map, original.IsAsset);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			}
			clone.transform.SetParent(parent, false);
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.localRotation = original.transform.localRotation;
			Engine.Register(clone);
			if (original.IsAsset)
				Engine.Instantiated(clone);
			clone.Activate();
			return clone;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map, bool placeholder)
		{
			var copy = new GameObject(original.name, false);
			copy.m_IsPlaceholder = original.m_IsPlaceholder || placeholder;
			copy.m_ActiveSelf = original.activeSelf;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.GetComponents<Component>())
			{
				if (c is Transform)
					continue;
				var nc = (Component)Activator.CreateInstance(c.GetType());
				nc.Attach(copy);
				if (c is Behaviour b)
					((Behaviour)nc).m_Enabled = b.enabled;
				map[c] = nc;
			}
			foreach (Transform child in original.transform.Children)
			{
				GameObject cc = CopyTree(child.gameObject, map, placeholder);
				cc.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in list)
					copy.Add(Remap(e, map));
				return copy;
			}
			// Other values are passed on as they are, so a [Serializable] class field ends up
			// shared by the original and the clone, whereas Unity gives the clone its own copy.
			return value;
		}

		// the fields Unity keeps in a scene or prefab: public or [SerializeField], not static
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						yield return f;
				}
			}
		}

		// ---- destruction ----
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// For a child object this marks its whole root as kept; Unity keeps only root objects
			// and just warns for a child.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_KeepOnLoad = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
