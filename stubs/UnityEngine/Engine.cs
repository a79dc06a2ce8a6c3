// The engine loop of the stand-in: the host (the example or a test) calls Step once a frame.
// It keeps the scene's objects, runs Start, Update and coroutines in Unity's order,
// ends destroyed objects and performs a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
		static readonly List<string> s_Shown = new List<string>();
		static string s_PendingScene;

		// where Resources.Load reads the game's data files
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		// exceptions thrown by the game's scripts: logged and kept, as Unity's console keeps them
		public static readonly List<Exception> Errors = new List<Exception>();

		public static int Frame { get; private set; }

		// every live scene object, in the order made
		public static IEnumerable<GameObject> Objects
		{
			get { return s_Objects.Where(o => !o.m_Destroyed).ToArray(); }
		}

		// the objects the scripts showed (SetActive(true)) since the last call
		public static string[] TakeShown()
		{
			string[] shown = s_Shown.Distinct().ToArray();
			s_Shown.Clear();
			return shown;
		}

		internal static void RecordShown(GameObject go)
		{
			if (!go.IsAsset)
				s_Shown.Add(go.name);
		}

		internal static bool IsEngineType(Type type)
		{
			string asm = type.Assembly.GetName().Name;
			return asm == "UnityEngine" || asm == "Plugins";
		}

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		// the host names the layers that popups open under; see OpenedPopup
		public static readonly HashSet<string> PopupLayers = new HashSet<string>();
		// the prefab clones made this frame
		static readonly List<GameObject> s_Clones = new List<GameObject>();
		static bool s_SceneStarting;

		internal static void Instantiated(GameObject clone)
		{
			s_Clones.Add(clone);
		}

		// the popup the code has just opened: the newest prefab clone of this frame, alive and placed under a popup
		// layer; none while a scene starts (its load and first frame), when the scripts look up the scene's own objects
		internal static Transform OpenedPopup()
		{
			if (s_SceneStarting)
				return null;
			GameObject popup = s_Clones.LastOrDefault(c => !c.m_Destroyed && c.transform.parent != null && PopupLayers.Contains(c.transform.parent.name));
			return popup?.transform;
		}

		internal static GameObject FindActive(string name)
		{
			foreach (GameObject go in s_Objects)
			{
				if (!go.m_Destroyed && go.name == name && go.activeInHierarchy && !(go.m_IsPlaceholder && Closing(go.transform)))
					return go;
			}
			return null;
		}

		// a placeholder in a popup that the code has closed this frame is no longer found: it closed with its popup
		static bool Closing(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				if (s_Destroys.Exists(d => d.obj == t.gameObject && Due(d)))
					return true;
			}
			return false;
		}

		internal static void ReportException(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		// ---- the frame ----
		public static void Step(float deltaTime)
		{
			Frame++;
			s_Clones.Clear();
			Time.Advance(deltaTime);
			Input.BeginFrame();
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour mb in behaviours)
			{
				if (!mb.m_Started && Runs(mb))
				{
					mb.m_Started = true;
					mb.Message("Start");
				}
			}
			// what a Start added starts in the next frame
			foreach (MonoBehaviour mb in behaviours)
			{
				if (mb.m_Started && Runs(mb))
					mb.Message("Update");
			}
			RunCoroutines();
			foreach (var d in s_Destroys.ToArray())
			{
				if (Due(d))
				{
					s_Destroys.Remove(d);
					DestroyNow(d.obj);
				}
			}
			s_SceneStarting = false;
			if (s_PendingScene != null)
			{
				string scene = s_PendingScene;
				s_PendingScene = null;
				LoadScene(scene);
			}
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed)
					list.AddRange(go.Components.OfType<MonoBehaviour>());
			}
			return list;
		}

		// ---- scenes ----
		internal static void RequestScene(string name)
		{
			s_PendingScene = name;
		}

		// ends every object not kept with DontDestroyOnLoad, then raises SceneManager.sceneLoaded
		public static void LoadScene(string name)
		{
			SceneManager.Unload();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_KeepOnLoad)
					DestroyNow(go);
			}
			s_Destroys.RemoveAll(d => d.obj.m_Destroyed);
			s_SceneStarting = true;
			SceneManager.Activate(name);
		}

		// ends everything: a new run of the engine
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.parent == null)
					DestroyNow(go);
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_Shown.Clear();
			s_PendingScene = null;
			s_Clones.Clear();
			Errors.Clear();
			Frame = 0;
			s_SceneStarting = false;
			Time.Reset();
			Input.Reset();
			Application.isQuitting = false;
			Resources.Reset();
			SceneManager.Reset();
		}

		// ---- destruction ----
		// a destroy whose time has come: it happens at the end of this frame
		static bool Due((Object obj, float at) d)
		{
			return d.at <= Time.time + 1e-4f;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_Destroys.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.Children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.Components.ToArray())
				{
					(c as MonoBehaviour)?.OnDestroyed();
					c.m_Destroyed = true;
				}
				go.m_Destroyed = true;
				go.transform.Children.Clear();
				go.transform.parent?.Children.Remove(go.transform);
				s_Objects.Remove(go);
			}
			else if (obj is Component c)
			{
				(c as MonoBehaviour)?.OnDestroyed();
				c.m_Destroyed = true;
				c.gameObject.RemoveComponent(c);
			}
			else
				obj.m_Destroyed = true;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					ReportException(e);
					Finish(co);
					return;
				}
				if (co.m_Done)
					return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
						Finish(co);
					continue;
				}
				object current = top.Current;
				co.m_ReadyFrame = Frame + 1;
				co.m_ResumeAt = 0f;
				co.m_WaitFor = null;
				if (current is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				if (current is WaitForSeconds w)
					co.m_ResumeAt = Time.time + w.m_Seconds;
				else if (current is Coroutine other)
					co.m_WaitFor = other;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_ReadyFrame > Frame)
					continue;
				if (co.m_Owner.m_Destroyed)
				{
					Finish(co);
					continue;
				}
				if (co.m_ResumeAt > Time.time + 1e-4f)
					continue;
				if (co.m_WaitFor != null && !co.m_WaitFor.m_Done)
					continue;
				Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Owner == (object)owner && (which == null || which(co)))
					Finish(co);
			}
		}
	}
}
