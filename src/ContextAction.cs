/*
 * Data for one HUD context prompt: the target object, an offset, action and message texts, and a
 * sound.
 */
using UnityEngine;

public class ContextAction {
    public GameObject gameObject;
    public Vector3 offset;
    public string action, message;
    public SFX sfx;
    public ContextAction(GameObject _gameObject, Vector3 _offset, string _action, string _message, SFX _sfx) {
        gameObject = _gameObject; offset = _offset;
        action = _action; message = _message; sfx = _sfx;
    }
}
