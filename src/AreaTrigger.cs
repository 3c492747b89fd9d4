/*
 * Reports the configured doneEvent to the checklist each time OnTrigger is called.
 */
using UnityEngine;


public class AreaTrigger : MonoBehaviour {
    public DoneEvent doneEvent;
    
    public void OnTrigger() {
        Checklist.ActionDone(doneEvent);
    }
}
