// Stand-in for the engine (UnityEngine.SocialPlatforms): the namespace is only imported, nothing in it is used.
namespace UnityEngine.SocialPlatforms
{
	// Gives the namespace a type so that the import resolves.
	static class Placeholder
	{
	}
}
