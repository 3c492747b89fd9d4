/*
 * Open plays the door animation, and its end event destroys the animated object.
 */
using UnityEngine;

public class Door : MonoBehaviour {
    public Animation door;
    
    [HideInInspector] public bool locked = true;
    
    public void Open() {
        if(door) door.Play();
    }
    
    public void AnimEvent_Done() {
        Destroy(door.gameObject);
    }
}
