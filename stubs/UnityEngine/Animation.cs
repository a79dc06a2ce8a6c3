// Stand-in for UnityEngine.Animation: records what plays. Nothing is animated: a clip is a blank that
// plays for a second.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		AnimationClip m_Clip;
		float m_StartedAt;

		// the default clip
		public AnimationClip clip
		{
			get { return m_Clip ?? (m_Clip = new AnimationClip { name = "default" }); }
			set { m_Clip = value; }
		}

		public string playing { get; private set; }

		public bool isPlaying
		{
			get { return playing != null && Time.time - m_StartedAt < clip.length; }
		}

		public bool Play()
		{
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			playing = animation;
			m_StartedAt = Time.time;
			return true;
		}
	}
}
