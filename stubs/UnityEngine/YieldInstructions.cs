// Stand-in for the engine (UnityEngine): what coroutines yield (WaitForSeconds and friends) and AsyncOperation.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// Waits on scaled time.
	public class WaitForSeconds : YieldInstruction
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
	}
}
