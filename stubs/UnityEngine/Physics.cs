// Stand-in for UnityEngine's physics queries: a ray from the pointer hits the collider of the object
// the host says is under the pointer.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			GameObject under = Input.s_Under;
			if (under == null || !under.activeInHierarchy)
				return false;
			Collider c = under.GetComponent<Collider>();
			if (c == null || !c.enabled)
				return false;
			hitInfo.collider = c;
			return true;
		}
	}
}
