namespace Dranorel
{
	/// <summary>
	/// What a tween callback is called with: RUNNING on every update, then DONE once at the end.
	/// </summary>
	public enum TweenState
	{
		RUNNING,
		DONE,
		Complete = DONE
	}
}
