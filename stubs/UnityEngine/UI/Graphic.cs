// Stand-in for the namespace UnityEngine.UI, which the world map opens; none of its types is called.
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
	}
}
