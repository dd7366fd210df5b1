// Stand-in for Unity's UnityEngine.SocialPlatforms namespace. Cat.cs names it in a using
// directive and calls nothing in it; this one empty type makes the namespace exist.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
	}
}
