// Stand-in for UnityEngine.SceneManagement: no scene file exists; a load ends the old scene's objects
// and raises sceneLoaded, where the host adds the scene's scripts.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name { get; internal set; }
		// false while its objects end as another scene loads
		public bool isLoaded { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene s_Active;

		public static event System.Action<Scene, LoadSceneMode> sceneLoaded;

		// performed at the end of the frame; the last one asked wins
		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return s_Active;
		}

		internal static void Activate(string name)
		{
			s_Active = new Scene { name = name, isLoaded = true };
			sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
		}

		internal static void Unload()
		{
			s_Active.isLoaded = false;
		}

		internal static void Reset()
		{
			s_Active = new Scene { name = "", isLoaded = true };
		}
	}
}
