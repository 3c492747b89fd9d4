using UnityEngine;

/// <summary>
/// One line of a checklist, done when its DoneEvent is reported.
/// </summary>
public class ChecklistItem
{
	public DoneEvent doneEvent;
	public string text;
	public bool unlocked;
	public bool done;

	public ChecklistItem(DoneEvent _doneEvent, string _text) {
		doneEvent = _doneEvent;
		text = _text;
	}
}
