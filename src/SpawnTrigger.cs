/*
 * Touching restarts the spawner in each child of the ship's content after a random 0–2 s delay and
 * dooms every spawn trigger's interactive there, including this one.
 */
using System;
using UnityEngine;

public class SpawnTrigger : MonoBehaviour {
    public void OnTouch(Player p) {
        Container ship = GetComponent<ContainerObject>().container;
        
        foreach(Transform child in ship.content.transform) {
            SpawnTrigger st = child.GetComponentInChildren<SpawnTrigger>();
            Spawner spawner = child.GetComponentInChildren<Spawner>();
            
            if(st) st.GetComponentInChildren<Interactive>().doomed = true;
            if(spawner) spawner.UnShutDown(Rnd.Range(0.0f, 2.0f));
        }
    }
}
