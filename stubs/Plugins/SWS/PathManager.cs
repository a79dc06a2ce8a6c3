// Replacement for SWS (Simple Waypoint System): the board opens its namespace and calls none of it.
namespace SWS
{
	public class PathManager : UnityEngine.MonoBehaviour
	{
	}
}
