/*
 * Interacting switches the game to console state, opens rootMenu, disables this console's prompt
 * and places the camera 2 units back along the console's local z axis. Close undoes these steps,
 * and currentConsole holds the open console.
 */
using System;
using UnityEngine;

public class Console : MonoBehaviour {
    public MenuState rootMenu;

    public static Console currentConsole = null;
    
    public void OnInteractivate(Player p) {
        Global.hud.SetContextAction(null);
        GetComponent<Interactive>().disabled = true;
        Global.mainState = MainState.console;
        Global.menu.state = rootMenu;
        if(rootMenu == MenuState.console_cargo) Checklist.ActionDone(DoneEvent.used_main_console);
        Global.cam.SetConsoleView(transform.position + transform.rotation * new Vector3(0f, 0f, -2f), transform.rotation);
        Global.cam.consoleView = true;
        currentConsole = this;
    }
    
    public void Close() {
        Global.mainState = MainState.game;
        GetComponent<Interactive>().disabled = false;
        Global.cam.consoleView = false;
        currentConsole = null;
    }
}
