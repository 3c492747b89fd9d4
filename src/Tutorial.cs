using UnityEngine;

/// <summary>
/// Reports the tutorial's world events to the checklist.
/// </summary>
public static class Tutorial
{
	public static void SpawnerDestroyed() {
		Checklist.ActionDone(DoneEvent.destroyed_spawners);
	}

	public static void Drilled(Structure s) {
		Checklist.ActionDone(DoneEvent.drilled_wall);
	}
}
