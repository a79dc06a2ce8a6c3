// Stand-in for UnityEngine.Animation: records what plays.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public string playing { get; private set; }

		public bool Play()
		{
			return Play("default");
		}

		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}
	}
}
