using UnityEngine;

/// <summary>
/// Reports the tutorial's world events to the checklist, lays out its home and leads its lever
/// and containers as the checklist goes on.
/// </summary>
public static class Tutorial
{
	/// <summary>
	/// A spawner the player destroys is still there when it tells: the step is done once it is the
	/// last one in the player's container.
	/// </summary>
	public static void SpawnerDestroyed() {
		if (Global.player.containerObject.container.content.GetComponentsInChildren<Spawner>().Length <= 1) Checklist.ActionDone(DoneEvent.destroyed_spawners);
	}

	public static void Drilled(Structure s) {
		Checklist.ActionDone(DoneEvent.drilled_wall);
	}

	/// <summary>
	/// The home holds area triggers for the checklist's places, the main console, a shooting range
	/// (the nailgun and a crate), a crate for the fist out of its line of fire, and a lever that waits
	/// for its step.
	/// </summary>
	public static void AddToStartContainer(Container c) {
		Global.ioMagnetLever.GetComponent<MagnetLever>().SetState(MagnetState.off_disabled);
		AreaTrigger(c, 6, DoneEvent.home_left_bedroom);
		AreaTrigger(c, 11, DoneEvent.home_reached_level0);
		Resource.Spawn(c, 12, 1, ResourceObject.console_main, false);
		Resource.Spawn(c, 13, 1, ResourceObject.weapon_nailgun, false);
		Resource.Spawn(c, 14, 1, ResourceObject.box_with_nails, false);
		Resource.Spawn(c, 10, 1, ResourceObject.box_empties, false);
		AreaTrigger(c, c.width - 2, DoneEvent.entered_home);
	}

	static void AreaTrigger(Container c, int x, DoneEvent e) {
		Resource.Spawn(c, x, 1, ResourceObject.area_trigger, false).GetComponent<AreaTrigger>().doneEvent = e;
	}

	/// <summary>
	/// The magnet steps give the lever back; the end, which has no steps, leaves the HUD.
	/// </summary>
	public static void ChecklistStarted(ChecklistType t) {
		if (t == ChecklistType.end) Hud.checklist = null;
		if (t == ChecklistType.container1 || t == ChecklistType.container3) Global.ioMagnetLever.GetComponent<MagnetLever>().SetState(MagnetState.off);
	}

	/// <summary>
	/// How many containers the checklist has come to: one from the first magnet step, a second for
	/// the hailgun, a third for the last magnet step.
	/// </summary>
	public static int ContainersWanted() {
		ChecklistType t = Hud.checklist != null ? Hud.checklist.type : ChecklistType.none;
		return t >= ChecklistType.container3 ? 3 : t >= ChecklistType.container2 ? 2 : t >= ChecklistType.container1 ? 1 : 0;
	}
}
