/*
 * Grants the toilet-in-space achievement once the object is outside any container while the start
 * container exists and is not unraveled, then disables itself.
 */
using UnityEngine;

public class Toilet : MonoBehaviour {
    ContainerObject containerObject;
    
    void Start() {
        containerObject = GetComponent<ContainerObject>();
    }
    
    void Update() {
        if(containerObject.container == null) {
            Container c = Container.GetStartContainer();
            if(c != null && !c.isUnraveled) { Steam.Gain(Achievement.toilet_in_space); enabled = false; }
        }
    }
}
