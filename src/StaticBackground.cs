/*
 * Only holds an inspector-assigned array of background transforms.
 */
using UnityEngine;
using Dranorel;

public class StaticBackground : DranorelBehaviour
{
	public Transform[] Backgrounds;
}
