using System.Collections;
using System.Reflection;

namespace Host
{
	/// <summary>
	/// A launch starts a fresh process: none of the last run's static state is left. The player can launch
	/// several times in one process (tests do), so it clears what a new process would not have.
	/// </summary>
	static class Launch
	{
		const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

		public static void Reset()
		{
			Art.Reset();
			SplashScene.showSplashScreen = true;
			typeof(Dranorel.ProfileManager).GetField("_basePathSet", Statics).SetValue(null, false);
			// Prefabs cached by path belong to the last run's assets.
			foreach (string cache in new string[] { "_loadCount", "_cachedResources" })
			{
				((IDictionary)typeof(Dranorel.Resources).GetField(cache, Statics).GetValue(null)).Clear();
			}
			Dranorel.Apps.Reset();
			Dranorel.Apps.DEBUG = false;
			Dranorel.Apps.ICHEATED = false;
			SummaryData.Reset();
		}
	}
}
