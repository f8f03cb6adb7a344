using UnityEngine;

public class DranorelObjectDispatcher : MonoBehaviour {
	/// <summary>
	/// Takes the same three strings a DranorelObject holds.
	/// </summary>
	public static void Execute(string Class, string Method, string Argument)
	{
			Debug.Log("[DRANOREL:UNITY]ExecNative");
	}
}
