/*
 * Loads the start level when the global object is not set up.
 */
using UnityEngine;

public class Sub : MonoBehaviour
{
    void Start ()
    {
        if (Global.global0 == null)
        {
            Application.LoadLevel(Global.levelStart);
        }
    }
}
