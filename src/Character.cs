using UnityEngine;

/// <summary>
/// A figure's facing; turned means it faces left.
/// </summary>
public class Character : MonoBehaviour {
	public bool turned;
}
