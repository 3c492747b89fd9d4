/*
 * Spins the object about its local y axis by speed degrees per second.
 */
using UnityEngine;

public class Rotating : MonoBehaviour {
    public float speed = 90.0f;
    
    void Update() {
        Vector3 euler = transform.localEulerAngles;
        euler.y += Time.deltaTime*speed;
        transform.localEulerAngles = euler;
    }
}
