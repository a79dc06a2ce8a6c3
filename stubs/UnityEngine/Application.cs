// Stand-ins for UnityEngine.Application, SystemInfo and Handheld: this is no device.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static string persistentDataPath
		{
			get { return Directory.GetCurrentDirectory(); }
		}

		// set once the game asks to quit; the host ends the run
		public static bool isQuitting { get; internal set; }

		public static void Quit()
		{
			isQuitting = true;
			Debug.Log("the game quits");
		}

		// nothing is rendered: the screenshot is a blank placeholder file in persistentDataPath
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
			Debug.Log("screenshot " + filename + " (a blank placeholder: nothing is rendered)");
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Stand-in"; }
		}
	}

	public static class Handheld
	{
		public static bool activityIndicator { get; private set; }

		public static void StartActivityIndicator()
		{
			activityIndicator = true;
		}

		public static void StopActivityIndicator()
		{
			activityIndicator = false;
		}
	}
}
