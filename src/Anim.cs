/*
 * Replaces any clips on an existing Animation component with the one configured clip, or adds a
 * new Animation component if there is none. It then sets the clip's wrap mode and plays it at the
 * configured speed, all in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Anim : MonoBehaviour {
	public AnimationClip animationClip;
	public WrapMode wrapMode;
	[HideInInspector]
	public Animation animation;
	public float speed = 1f;
	void Start() {
		animation = GetComponent<Animation>();
		if (animation != null) {
			Debug.LogWarning("Found both Animation and Anim components in " + name + ", overriding first one");
			
			List<string> remove_names = new List<string>();
			// The names are collected first and removed in a second loop, so the Animation's clip
			// collection is not changed while it is being enumerated.
			foreach (AnimationState anim_state in animation) {
				remove_names.Add(anim_state.name);
			}
			foreach (string remove_name in remove_names) {
				animation.RemoveClip(remove_name);
			}
			
			animation.animatePhysics = false;
			animation.cullingType = AnimationCullingType.AlwaysAnimate;
		} else {
			animation = gameObject.AddComponent<Animation>();
		}
		
		animation.AddClip(animationClip, animationClip.name);
		animation.clip = animationClip;
		animationClip.wrapMode = wrapMode;
		animation.Play();
		// Speed is set on every state after Play; by then only the configured clip is left on the
		// component.
		foreach (AnimationState anim_state in animation) { anim_state.speed = this.speed; }
	}
}
