/*
 * Holds a message text, a time value and whether its display has started.
 */
using UnityEngine;

public class Message {
    public string txt;
    public float time;
    public bool started;
    public Message(string _txt, float _time) { txt = _txt; time = _time; started = false; }
}
