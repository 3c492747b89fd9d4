/*
 * Plays a touch effect at an offset turned by the player's container rotation. Each touch sets
 * touch to 2 and each frame lowers it, so the effect replays only after touching pauses; once
 * removes the component after the first touch.
 */
using UnityEngine;

public class Reaction : MonoBehaviour {
    public GameObject pfxTouch;
	public bool once;
	[HideInInspector]
	public int touch;
	public float triggerChanceOnCrash;
	public Vector3 offset;
    
	void Awake() {
		touch = 0;
	}
	
	public void Update() {
	    touch--;
	}
	
	public void OnTouch(Player p) {
	    if(touch < 1) Trigger(p);
	    touch = 2;
	    if(once) { Destroy(GetComponent<Interactive>()); Destroy(GetComponent<Reaction>()); }
	}
	
	public void Trigger(Player p) {
	    Utils.Effect(pfxTouch, transform.position + p.containerObject.rotationQuat*offset, 10.0f, p.containerObject);
	}
}
