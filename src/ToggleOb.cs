/*
 * Interaction toggles a spawned child: on instantiates ob under this transform, rotated by
 * spawnRotation and shifted by spawnOffset, and off destroys it.
 */
using UnityEngine;

public class ToggleOb : MonoBehaviour {
    public GameObject ob;
    public bool startActive;

    bool mOn;
    GameObject obSpawned;
    
    public Vector3 spawnOffset;
    public Quaternion spawnRotation;
    
    public void Start() {
        on = startActive;
    }
    
    public void OnInteractivate(Player p) {
        on = !on;
    }
    
    public bool on {
        get { return mOn; }
        set {
            // Setting the current value does nothing, so no duplicate instance is spawned.
            if(mOn == value) return;
            mOn = value;
            
            if(mOn) {
                obSpawned = Instantiate(ob, transform.position, transform.rotation*spawnRotation) as GameObject;
                obSpawned.transform.parent = transform;
                obSpawned.transform.localPosition += spawnOffset;
            }
            else {
                Destroy(obSpawned);
                obSpawned = null;
            }
        }
    }
}
