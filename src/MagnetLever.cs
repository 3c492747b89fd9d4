/*
 * Lever for a magnet with off and on states, each with a disabled variant; none marks the state
 * before the first update. MagnetUse picks the next state by game mode, and Update advances arcade
 * states as containers dock and leave. Each change passes through UpdateStatus, which sets the
 * prompt, animation, particle effects and magnet audio.
 */
using System;
using UnityEngine;

public class MagnetLever : MonoBehaviour {
    public MagnetState state, statePrev;
    /// <summary>
    /// The public field is the prefab, and the paired private field is the live instance, null when
    /// none exists.
    /// </summary>
    public GameObject pfxMagnetEffect; GameObject pfxMagnetEffectCurrent;
    public GameObject pfxRepelEffect; GameObject pfxRepelEffectCurrent;
    ContainerObject containerObject;
    public SFX sfxLeverSwitchOn, sfxLeverSwitchOff;
    public Animation animAnimation;
    public string animOn, animOff;
    
    public void Awake() {
        // statePrev none makes the first UpdateStatus call, from Start, set the prompt and
        // animation without spawning effects.
        statePrev = MagnetState.none;
        state = MagnetState.off;
        containerObject = GetComponent<ContainerObject>();
    }
    
    public void Start() {
        UpdateStatus();
    }
    
    
    public void MagnetUse(Player p) {
        MagnetState stateOld = state;
        p.coffeeTrip = 0;
        
        // Tutorial: the lever works once, going from off to on_disabled.
        if(Global.gameMode == GameMode.tutorial) {
            if(state == MagnetState.off) { state = MagnetState.on_disabled; Checklist.ActionDone(DoneEvent.used_magnet); }
        }
        else if(Global.worldName == string.Empty) switch(state) {
	        case MagnetState.off: state = MagnetState.on; break;
	        default: state = MagnetState.off; break;
	    }
        else if(Global.gameMode == GameMode.journey) {
            // Journey: one-way like the tutorial, and it also sets nextContainerTime to now.
            if(state == MagnetState.off) { state = MagnetState.on_disabled; Global.nextContainerTime = Time.time; Checklist.ActionDone(DoneEvent.used_magnet); }
        }
        else switch(state) {
            // Arcade: off starts a run after a random 0.5–2 s wait and deactivates the navigator,
            // and on ends the run; disabled states are ignored here and left to Update.
            case MagnetState.off: state = MagnetState.on_disabled; Global.arcadeState = ArcadeState.start; Global.arcadeWait = Time.time + Rnd.Range(0.5f, 2); Interactive.SetActive(Global.ioNavigator, false); Checklist.ActionDone(DoneEvent.used_magnet); break;
	        case MagnetState.on: state = MagnetState.off_disabled; Global.arcadeState = ArcadeState.magnet_off; Global.arcadeWait = 0.0f; break;
        }
        
        // Sounds play only when the on or off side flips, so on_disabled to on is silent.
        if(state == MagnetState.on || state == MagnetState.on_disabled) { if(stateOld == MagnetState.off || stateOld == MagnetState.off_disabled) { Audio.PlaySFX(sfxLeverSwitchOn, transform.position); } }
        if(state == MagnetState.off || state == MagnetState.off_disabled) { if(stateOld == MagnetState.on || stateOld == MagnetState.on_disabled) Audio.PlaySFX(sfxLeverSwitchOff, transform.position); }
        
        UpdateStatus();
        Global.hud.SetContextAction(null);
    }
    
    public void Update() {
        MagnetState newState = state;
        // Arcade mode only: disabled states advance as containers dock and leave.
        if(Global.gameMode == GameMode.arcade) switch(state) {
	    case MagnetState.on:
            // Once every arcade container has docked, the attract effect and audio stop while the
            // state stays on.
            if(Container.GetNDockedContainers() == Global.arcadeNContainers) { 
                StopEffect(ref pfxMagnetEffectCurrent);
                if(Container.GetStartContainer()) Container.GetStartContainer().SetMagnetAudio(false);
            }
            
            if(Global.arcadeState == ArcadeState.float_away) newState = MagnetState.off_disabled;
            
            break;
            case MagnetState.off_disabled:
            // Once every container has left, the repel effect and audio stop.
            if(Container.GetNDockedContainers() == 0) { 
                StopEffect(ref pfxRepelEffectCurrent);
                if(Container.GetStartContainer()) Container.GetStartContainer().SetMagnetAudio(false);
            }
            
            if(Global.arcadeState == ArcadeState.wait_start) newState = MagnetState.off;
            
            break;
            case MagnetState.on_disabled:
            // The first docked container turns the lever back to on.
            if(Container.GetNDockedContainers() > 0) newState = MagnetState.on;
            break;
        }
        
        // Only real changes call UpdateStatus, so it does not rerun every frame.
        if(newState != state) { state = newState; UpdateStatus(); }
    }
    
    public void Clean() {
        StopEffect(ref pfxMagnetEffectCurrent);
        StopEffect(ref pfxRepelEffectCurrent);
        // Disabling stops Update from reacting to arcade state.
        enabled = false;
    }

    public void SetState(MagnetState _state) {
        Debug.Log("Magnet state: " + _state);
        
        state = _state;
        UpdateStatus();
    }
    
    void UpdateStatus() {
        Interactive interactive = GetComponent<Interactive>();
        
        string animName = string.Empty;
        switch(state) {
	        case MagnetState.off: interactive.message = Text.Get("IO_MAGNET_ACTIVATE"); animName = animOff; Interactive.SetActive(Global.ioMagnetLever, true); break;
	        case MagnetState.on: interactive.message = Text.Get("IO_MAGNET_DEACTIVATE"); animName = animOn; Interactive.SetActive(Global.ioMagnetLever, true); break;
	        case MagnetState.off_disabled: interactive.message = string.Empty; animName = animOff; Interactive.SetActive(Global.ioMagnetLever, false); break;
	        case MagnetState.on_disabled: interactive.message = string.Empty; animName = animOn; Interactive.SetActive(Global.ioMagnetLever, false); break;
        }
        // Disabled states clear the prompt and deactivate ioMagnetLever.
        animAnimation.Play(animName);
        
        if(statePrev != MagnetState.none) { //create and destroy effects after first frame
            if(state == MagnetState.on || state == MagnetState.on_disabled) {
                StartEffect(ref pfxMagnetEffectCurrent, pfxMagnetEffect);
                StopEffect(ref pfxRepelEffectCurrent);
                Container.GetStartContainer().SetMagnetAudio(true);
            }
            if(state == MagnetState.off || state == MagnetState.off_disabled) {
                StopEffect(ref pfxMagnetEffectCurrent);
                Container.GetStartContainer().SetMagnetAudio(false);
            }
            
            // off_disabled is the repel phase, so it adds the repel effect and turns the audio
            // back on after the stop above.
            if(state == MagnetState.off_disabled) { StartEffect(ref pfxRepelEffectCurrent, pfxRepelEffect); Container.GetStartContainer().SetMagnetAudio(true); }
        }
        
        statePrev = state;
    }
    
    void StartEffect(ref GameObject fx_cur, GameObject fx) {
        if(fx_cur == null) {
            Container container = containerObject.container;
            // Created only if no instance exists, centred on the container's bounds.
            fx_cur = Utils.Effect(fx, container.transform.position + (Vector3)container.GetBounds().center, -1.0f);
        }
    }
    void StopEffect(ref GameObject fx_cur) {
        if(fx_cur != null) {
            Destroy(fx_cur);
            // Clearing the field lets StartEffect create a fresh instance later.
            fx_cur = null;
        }
    }
}
