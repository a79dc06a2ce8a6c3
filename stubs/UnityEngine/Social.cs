// Stand-in for UnityEngine.Social: the sign-in service is not here, so the player is never signed in.
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated
			{
				// Always false, unlike Unity's after a successful Authenticate.
				get { return false; }
			}
		}

		public static ILocalUser localUser { get; } = new LocalUser();
	}
}
