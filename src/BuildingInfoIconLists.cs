/*
 * Holds four UISprite icon slots assigned in the inspector.
 */
using UnityEngine;

public class BuildingInfoIconLists : MonoBehaviour {

    public UISprite Icon1;
    public UISprite Icon2;
    public UISprite Icon3;
    public UISprite Icon4;
}
