using UnityEngine;

public static class GetAngleHelper
{
	/// <summary>
	/// The side of fwd that targetDir lies on, seen along up: 1 right, -1 left, 0 ahead or behind.
	/// </summary>
	public static int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		// (fwd x targetDir) . up
		float dir = (fwd.y * targetDir.z - fwd.z * targetDir.y) * up.x
			+ (fwd.z * targetDir.x - fwd.x * targetDir.z) * up.y
			+ (fwd.x * targetDir.y - fwd.y * targetDir.x) * up.z;
		if (dir > 0f)
		{
			return 1;
		}
		return dir < 0f ? -1 : 0;
	}
}
