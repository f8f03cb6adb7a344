namespace Dranorel {
/// <summary>
/// Renaming this to Debug would shadow UnityEngine.Debug inside namespace Dranorel and break the
/// Debug.LogError calls there.
/// </summary>
public static class WDebug {
	public static void Log(object msg) {
	}
}
}
