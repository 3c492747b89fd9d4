using UnityEngine;

/// <summary>
/// Stand-in for the renderer's bloom image effect; the camera only turns it on and off.
/// </summary>
public class PostEffect_Bloom : MonoBehaviour
{
}
