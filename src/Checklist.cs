using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial's to-do list shown by the HUD (Hud.checklist is the current one). Items unlock one
/// after another; when all are done the next type (types rise by 10) takes its place.
/// </summary>
public class Checklist
{
	public ChecklistType type;
	public List<ChecklistItem> items = new List<ChecklistItem>();

	public Checklist(ChecklistType _type) {
		type = _type;
		foreach (DoneEvent e in GetEvents(type)) {
			items.Add(new ChecklistItem(e, Text.Get("CHECKLIST_" + e.ToString().ToUpper())));
		}
		UnlockNext();
	}

	static DoneEvent[] GetEvents(ChecklistType t) {
		switch (t) {
			case ChecklistType.bedroom: return new DoneEvent[] { DoneEvent.home_left_bedroom };
			case ChecklistType.home_tour: return new DoneEvent[] { DoneEvent.home_reached_level0, DoneEvent.used_main_console };
			case ChecklistType.shoot: return new DoneEvent[] { DoneEvent.got_nailgun, DoneEvent.shot_crate_with_nailgun, DoneEvent.struck_crate };
			case ChecklistType.container1: return new DoneEvent[] { DoneEvent.used_magnet, DoneEvent.drilled_wall, DoneEvent.destroyed_spawners };
			case ChecklistType.back_home: return new DoneEvent[] { DoneEvent.entered_home };
			case ChecklistType.container2: return new DoneEvent[] { DoneEvent.got_hailgun, DoneEvent.shot_crate_with_hailgun };
			case ChecklistType.container3: return new DoneEvent[] { DoneEvent.used_magnet, DoneEvent.destroyed_spawners };
		}
		return new DoneEvent[0];
	}

	/// <summary>
	/// Unlocks every item up to the first one not done; false when all are done.
	/// </summary>
	bool UnlockNext() {
		foreach (ChecklistItem i in items) {
			i.unlocked = true;
			if (!i.done) return true;
		}
		return false;
	}

	public static void ActionDone(DoneEvent e) {
		Checklist c = Hud.checklist;
		if (c == null) return;
		bool changed = false;
		foreach (ChecklistItem i in c.items) {
			if (!i.done && i.doneEvent == e) {
				i.done = true;
				changed = true;
			}
		}
		if (changed && !c.UnlockNext() && c.type != ChecklistType.none && c.type != ChecklistType.end) {
			Hud.checklist = new Checklist(c.type + 10);
			Tutorial.ChecklistStarted(Hud.checklist.type);
		}
	}
}
