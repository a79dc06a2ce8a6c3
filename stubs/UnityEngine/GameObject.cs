// Stand-in for UnityEngine.GameObject: components, activation and lookup by name.
// A name that no scene object holds gives a blank placeholder, as the scene would have held it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		readonly List<Component> m_Components = new List<Component>();
		readonly Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsPlaceholder;
		internal bool m_KeepOnLoad;
		internal bool IsAsset;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.Attach(this);
			m_Components.Add(m_Transform);
			if (register)
				Engine.Register(this);
		}

		internal static GameObject Placeholder(string name, Transform parent)
		{
			var go = new GameObject(name, parent == null || !parent.gameObject.IsAsset);
			go.m_IsPlaceholder = true;
			go.IsAsset = parent != null && parent.gameObject.IsAsset;
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go;
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public SceneManagement.Scene scene
		{
			get { return SceneManagement.SceneManager.GetActiveScene(); }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && !IsAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value)
				Engine.RecordShown(this);
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy)
			{
				if (was)
					Deactivate();
				else
					Activate();
			}
		}

		// Awake and OnEnable for each component that became active, through the children
		internal void Activate()
		{
			if (!activeInHierarchy || m_Destroyed)
				return;
			foreach (Component c in m_Components.ToArray())
				(c as MonoBehaviour)?.OnActivated();
			foreach (Transform child in transform.Children.ToArray())
				child.gameObject.Activate();
		}

		internal void Deactivate()
		{
			foreach (Component c in m_Components.ToArray())
				(c as MonoBehaviour)?.OnDeactivated();
			foreach (Transform child in transform.Children.ToArray())
			{
				if (child.gameObject.m_ActiveSelf)
					child.gameObject.Deactivate();
			}
		}

		// ---- components ----
		internal void AddComponentInternal(Component c)
		{
			m_Components.Add(c);
		}

		internal void RemoveComponent(Component c)
		{
			m_Components.Remove(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.Attach(this);
			FillPlaceholders(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
				mb.OnActivated();
			return c;
		}

		// public and [SerializeField] fields of a Unity object type, still null: blank placeholders, as the scene would fill them
		static void FillPlaceholders(Component c)
		{
			if (!(c is MonoBehaviour) || Engine.IsEngineType(c.GetType()))
				return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				// Unity's AddComponent leaves such unset object fields null. Here each one gets a
				// blank object named after the field.
				if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract || f.GetValue(c) != null)
					continue;
				if (f.FieldType == typeof(GameObject))
					f.SetValue(c, Placeholder(f.Name, c.transform));
				else if (typeof(Component).IsAssignableFrom(f.FieldType))
					f.SetValue(c, Placeholder(f.Name, c.transform).GetComponent(f.FieldType));
				else
				{
					var o = (Object)Activator.CreateInstance(f.FieldType);
					o.name = f.Name;
					f.SetValue(c, o);
				}
			}
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			// A placeholder gains the missing component on request, where Unity's GetComponent
			// returns null when none is attached.
			if (m_IsPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				return AddComponent(type);
			return null;
		}

		public T[] GetComponents<T>()
		{
			return m_Components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			foreach (GameObject go in SelfAndChildren(false))
			{
				foreach (Component c in go.m_Components)
				{
					if (c is T t)
						return t;
				}
			}
			// As with GetComponent, a placeholder creates the missing component, where Unity
			// returns null.
			if (m_IsPlaceholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
				return (T)(object)AddComponent(typeof(T));
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return SelfAndChildren(includeInactive).SelectMany(go => go.m_Components.OfType<T>()).ToArray();
		}

		internal IEnumerable<GameObject> SelfAndChildren(bool includeInactive)
		{
			if (!includeInactive && !m_ActiveSelf)
				yield break;
			yield return this;
			foreach (Transform child in transform.Children.ToArray())
			{
				foreach (GameObject go in child.gameObject.SelfAndChildren(includeInactive))
					yield return go;
			}
		}

		internal IEnumerable<Component> Components
		{
			get { return m_Components; }
		}

		// ---- messages ----
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.CallMessage(methodName, value))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		// ---- lookup ----
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			GameObject found = Engine.FindActive(parts[0]);
			// Unity's Find returns null for an unknown name. Here a placeholder is made instead,
			// under the popup just opened when there is one.
			if (found == null)
				found = Placeholder(parts[0], Engine.OpenedPopup());
			for (int i = 1; i < parts.Length; i++)
				found = found.transform.Find(parts[i]).gameObject;
			return found;
		}
	}
}
