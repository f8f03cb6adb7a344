// Stand-in for the Spine runtime: SkeletonAnimation, the component that holds a blank skeleton and advances its animation state.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SkeletonAnimation : MonoBehaviour
{
	// Host state: the skins the blank skeleton knows; while empty, any skin name is accepted.
	public List<string> skinNames = new List<string>();

	public float timeScale = 1f;
	public Spine.Skeleton skeleton;
	public Spine.AnimationState state = new Spine.AnimationState();

	public SkeletonAnimation()
	{
		skeleton = new Spine.Skeleton(new Spine.SkeletonData(this));
	}

	void Update()
	{
		state.Update(Time.deltaTime * timeScale);
	}
}
