// The start of the game: does the engine's part and no more. It loads a scene by name, adds the scripts
// that scene holds, runs frames, delivers the input given on the command line and prints what a player sees.
//   dotnet run --project example -- SCENE [--stage N] [--seed N] [ACTION ...]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	const float FrameTime = 1f / 30f;

	// the scripts each scene holds, on objects of these names
	static readonly Dictionary<string, (string obj, Type script)[]> SceneScripts = new Dictionary<string, (string, Type)[]>
	{
		{ "Splash", new[] { ("SplashManager", typeof(SplashManager)) } },
		{ "Intro", new (string, Type)[0] },
	};

	static float s_Clock;

	static int Main(string[] args)
	{
		var actions = new List<string>();
		string scene = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (scene == null)
				scene = args[i];
			else
				actions.Add(args[i]);
		}
		if (scene == null)
		{
			Console.Error.WriteLine("usage: SCENE [ACTION ...]");
			return 2;
		}
		SceneManager.sceneLoaded += (s, mode) =>
		{
			Console.WriteLine("[{0:F2} s] scene {1} loaded", s_Clock, s.name);
			if (!SceneScripts.TryGetValue(s.name, out var scripts))
				Console.WriteLine("  (the scene {0} holds none of the game's scripts here)", s.name);
			else
			{
				foreach (var (obj, script) in scripts)
					new GameObject(obj).AddComponent(script);
			}
		};
		Engine.LoadScene(scene);
		Run(FrameTime);
		Print();
		for (int i = 0; i < actions.Count; i++)
		{
			string action = actions[i];
			float seconds = 1f;
			switch (action)
			{
				case "wait":
					seconds = float.Parse(actions[++i], CultureInfo.InvariantCulture);
					Console.WriteLine("> wait {0}", seconds);
					break;
				case "add":
				{
					string name = actions[++i], scriptName = actions[++i];
					Type type = Type.GetType(scriptName + ", Game");
					if (type == null)
					{
						Console.Error.WriteLine("no script " + scriptName);
						return 2;
					}
					Console.WriteLine("> add {0} {1}", name, scriptName);
					GameObject.Find(name).AddComponent(type);
					break;
				}
				case "click":
				{
					string name = actions[++i];
					Console.WriteLine("> click {0}", name);
					GameObject.Find(name).SendMessage("OnClick");
					break;
				}
				case "send":
				{
					string name = actions[++i], method = actions[++i];
					Console.WriteLine("> send {0} {1}", name, method);
					GameObject.Find(name).SendMessage(method);
					break;
				}
				default:
					Console.Error.WriteLine("unknown action " + action);
					return 2;
			}
			Run(seconds);
			Print();
		}
		return Engine.Errors.Count == 0 ? 0 : 1;
	}

	static void Run(float seconds)
	{
		for (float t = 0f; t < seconds - 1e-4f; t += FrameTime)
		{
			s_Clock += FrameTime;
			Engine.Step(FrameTime);
		}
	}

	static void Print()
	{
		Console.WriteLine("--- {0} [{1:F2} s]", SceneManager.GetActiveScene().name, s_Clock);
		string[] shown = Engine.TakeShown();
		if (shown.Length > 0)
			Console.WriteLine("shown: " + string.Join(", ", shown));
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				if (label.enabled && !string.IsNullOrEmpty(label.text))
					Console.WriteLine("{0}: {1}", go.name, label.text);
			}
		}
		GameObject popup = Engine.Objects.FirstOrDefault(o => o.name == "Popup" && o.activeInHierarchy);
		if (popup != null && popup.transform.childCount > 0)
		{
			var open = new List<string>();
			for (int i = 0; i < popup.transform.childCount; i++)
			{
				if (popup.transform.GetChild(i).gameObject.activeSelf)
					open.Add(popup.transform.GetChild(i).name);
			}
			Console.WriteLine("Popup: " + string.Join(", ", open));
		}
	}
}
