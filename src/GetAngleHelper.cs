using UnityEngine;

public static class GetAngleHelper
{
	/// <summary>
	/// The side of fwd that targetDir lies on, seen along up: 1 right, -1 left, 0 ahead or behind.
	/// </summary>
	public static int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		float dir = Vector3.Dot(Vector3.Cross(fwd, targetDir), up);
		if (dir > 0f)
		{
			return 1;
		}
		return dir < 0f ? -1 : 0;
	}
}
