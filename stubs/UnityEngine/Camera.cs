// Stand-in for UnityEngine.Camera: nothing is rendered; screen and world coordinates are the same.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;

		// the scene's camera; a placeholder where the scene would hold it
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.activeInHierarchy)
						return c;
				}
				return GameObject.Find("Main Camera").GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(position, new Vector3(0f, 0f, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}

	public static class Screen
	{
		public static int width = 640;
	}
}
