// Stand-in for the engine (UnityEngine): Time, advanced by the host's frames.
namespace UnityEngine
{
	public static class Time
	{
		// Scaled by timeScale, so 0 pauses.
		public static float deltaTime { get; internal set; }

		public static float fixedDeltaTime { get; } = 0.02f;

		public static float time
		{
			get { return (float)Engine.time; }
		}

		public static float timeScale { get; set; } = 1f;

		// Unscaled seconds of the frames run so far.
		public static float realtimeSinceStartup
		{
			get { return (float)Engine.realTime; }
		}
	}
}
