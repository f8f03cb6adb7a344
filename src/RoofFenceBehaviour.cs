/*
 * Holds the left and right fence sprites that RooftopController hides beside neighbouring rooms.
 */
using UnityEngine;
using Dranorel;

public class RoofFenceBehaviour : DranorelBehaviour
{
	public UISprite LeftFence;
	public UISprite RightFence;
}
