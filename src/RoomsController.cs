/*
 * Room behaviour whose Awake override is empty, so base Awake never runs.
 */
using UnityEngine;

using Dranorel;

public class RoomsController : DranorelBehaviour
{
	protected override void Awake ()
	{
	}
}
