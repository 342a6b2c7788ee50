// Stand-in for the Unity engine's UnityEngine.SocialPlatforms namespace, which scripts only name
// in using lines.
namespace UnityEngine.SocialPlatforms
{
	internal static class Empty { }
}
