/*
 * Holds an inspector-assigned array of UISprite and has no behaviour.
 */
using UnityEngine;

public class DNTMenuBackgroundFilter : MonoBehaviour {
	public UISprite[] SpriteList;
}
