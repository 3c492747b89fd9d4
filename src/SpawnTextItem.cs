/*
 * Floating text item split into lines at newlines, starting height units along up from the given
 * position.
 */
using UnityEngine;

class SpawnTextItem {
    public string[] messages;
    public Vector3 pos, vel;
    public float deathTime;
    public int fontSize;
    public Texture2D texture;
    public bool player;
    public MessageType mt;
    public SpawnTextItem(string _message, MessageType _mt, Texture2D _texture, Vector3 _pos, Vector3 _up, bool _player, int _font_size, float height, bool eternal) {
        messages = _message.Split('\n');
        texture = _texture;
        fontSize = _font_size;
        mt = _mt;
        pos = _pos + _up*height;
        // Eternal items never move or expire; others get an upward velocity of 1.5 and expire 2 s
        // after creation.
        if(eternal) {
            vel = Vector3.zero;
            deathTime = float.MaxValue;
        } else {
            vel = _up*1.5f;
            deathTime = Time.time + 2.0f;
        }
        player = _player;
    }
}
