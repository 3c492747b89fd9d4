/*
 * Shrinks and destroys the object once it leaves its container or receives Acid_Proof; the
 * shrinking flag stops a second coroutine from starting.
 */
using UnityEngine;
using System.Collections;

public class Acid : MonoBehaviour {
    public Transform tfModel;
    bool shrinking;
    
    void Update() {
        if(!shrinking && GetComponent<ContainerObject>().container == null) {
            Shrink();
        }
    }
    
    void Shrink() {
        shrinking = true;
        StartCoroutine(CShrink());
    }
    
    IEnumerator CShrink() {
        yield return new WaitForSeconds(2.0f);
        float dur = 4.0f;
        Vector3 scale = tfModel.localScale;
        // After the 2 s wait, f falls from 1 to 0 over about 4 s, flattening x and z while height
        // stays.
        for(float f = 1.0f; f > 0.0f; f -= Time.deltaTime/dur) {
            tfModel.localScale = new Vector3(scale.x*f, scale.y, scale.z*f);
            yield return 0;
        }
        Destroy(gameObject);
    }
    
    public void Acid_Proof() {
        if(!shrinking) Shrink();
    }
}
