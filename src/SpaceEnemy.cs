using UnityEngine;

/// <summary>
/// Marks an enemy out in space; Music counts these for its stress level.
/// </summary>
public class SpaceEnemy : MonoBehaviour {
}
