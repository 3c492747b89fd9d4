/*
 * Object with hover effects and a repeating beep whose interval is shorter while hovered. A click
 * kills it with its full max hp when clickIsKill is set. On destroy, it unregisters from the
 * player's cursor, its container and Gun.stickies.
 */
using System.Collections.Generic;
using UnityEngine;

public class Clickable : MonoBehaviour {
    public Texture2D crosshair_Texture;
    public ParticleEmitter hoverFxEmitter;
    public Animation hoverAnimation;
    public bool clickIsKill;
    public SFX sfxBeep;
    public float beepRepeatSlow, beepRepeatFast;
    float beepRepeat;
    float lastBeep;
    
    public void Awake() {
        beepRepeat = beepRepeatSlow;
        lastBeep = Time.time;
    }
    
    public void Click() {
        if(clickIsKill) {
            Life life = GetComponent<Life>();
            life.Damage(life.GetMaxHp(), DamageReason.triggered);
        }
    }
    
    public void OnDestroy () {
        if(Global.player.clickableUnderCursor == this) Global.player.clickableUnderCursor = null;
        Interactive interactive = GetComponent<Interactive>();
        if(interactive && interactive.container) interactive.container.RemoveInteractive(GetComponent<Interactive>());
        Gun.stickies.Remove(this);
    }
    
    public void Update() {
        // Beeps only when an AudioSource is present; the interval is counted from the last beep.
        if(audio != null && Time.time > lastBeep + beepRepeat) { Audio.PlaySFX(audio, sfxBeep); lastBeep = Time.time; }
    }
    
    public void SetHover(bool hover) {
        if(hoverFxEmitter) hoverFxEmitter.emit = hover;
        if(hoverAnimation) hoverAnimation.enabled = hover;
        // A hover change only affects when the next beep comes.
        beepRepeat = hover ? beepRepeatFast : beepRepeatSlow;
    }
}
