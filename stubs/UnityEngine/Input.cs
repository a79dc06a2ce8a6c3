// Stand-in for UnityEngine.Input: there is no device; the host sets the pointer and the keys released.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Escape = 27,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Released = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Next = new HashSet<KeyCode>();
		internal static GameObject s_Under;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyUp(KeyCode key)
		{
			return s_Released.Contains(key);
		}

		// host: a key released in the next frame
		public static void ReleaseKey(KeyCode key)
		{
			s_Next.Add(key);
		}

		// host: where the pointer is, and the object under it
		public static void SetPointer(Vector3 position, GameObject under)
		{
			mousePosition = position;
			s_Under = under;
		}

		internal static void BeginFrame()
		{
			s_Released.Clear();
			s_Released.UnionWith(s_Next);
			s_Next.Clear();
		}

		internal static void Reset()
		{
			s_Released.Clear();
			s_Next.Clear();
			s_Under = null;
			mousePosition = Vector3.zero;
		}
	}
}
