/*
 * Pairs this object's own transform, used as the start, with an assignable end transform.
 */
using UnityEngine;

public class BackgroundMarker : MonoBehaviour {

    public Transform StartMarker{get{return transform;}}
    public Transform EndMarker;
}
