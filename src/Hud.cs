/*
 * Draws the in-game heads-up display with Unity's immediate-mode GUI on each layout and repaint
 * event: a pain overlay, edge icons toward containers, floating world-anchored texts, the
 * crosshair with an air bar and clip ammo, health, caps, ammo, score, a checklist window and timed
 * messages. Awake leaves the component disabled, so OnGUI and LateUpdate only run once Init has
 * supplied the player and life. DrawCrosshair computes crosshairPos, aimSource and aimTarget.
 * UpdateAim reads them in the same OnGUI pass, and LateUpdate reads them in the next frame for the
 * laser trail. Other code feeds content in through ShowMessage, AddMessage, ShowStatus, SpawnText,
 * SetArrow and SetContextAction, and expired entries are dropped by time in DrawMessages and
 * LateUpdate. The static ShowLabel, ShowField and ShowRect helpers take rectangles as fractions of
 * the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hud : MonoBehaviour
{
    /// <summary>
    /// DrawCrosshair skips drawing the crosshair while this is null, but the aim values are still
    /// computed.
    /// </summary>
    [HideInInspector]
    public Texture2D crosshair_Texture;
    public Texture2D life_Texture;
    public Texture2D life_Texture_empty;
    public Texture2D oxygen_Texture;
    public Texture2D oxygen_TextureVert;
    public Texture2D oxygen_TextureLarge;
    public Texture2D bullet_Texture;
    public Texture2D painOverlayTexture;
    public Texture2D edgeIconHome;
    public Texture2D edgeIconContainer;

    /// <summary>
    /// Queued messages, drawn as a column whose last entry sits at 0.7 of the screen height.
    /// Earlier entries sit one ui_toprow_y step higher each, so three messages land at 0.58, 0.64
    /// and 0.70.
    /// </summary>
    List<Message> messages;
    /// <summary>
    /// A single highlighted line at 0.8 of the screen height. A new ShowStatus call replaces it
    /// rather than queueing.
    /// </summary>
    Message statusMessage;
    public GUIStyle styleMessage, styleMessageRussian;
    GUIStyle styleMessageCur;
    GUIStyle styleMessageLeft, styleMessageSmall, styleMessageSmallLeft, styleMessageHighlight;
    public GUIStyle styleIngame, styleIngameRussian;
    GUIStyle styleIngameCur, styleIngameLeft;
    /// <summary>
    /// Tints for floating texts, chosen by MessageType in DrawSpawnTexts. colMessageContext tints
    /// the context-action prompt.
    /// </summary>
    public Color colMessageInfo, colMessagePickup, colMessageVoice, colMessageDamage, colMessageDamageSpecial, colMessageSystem, colMessageContext;

    /// <summary>
    /// All three are fractions of the screen. ui_toprow_y is also reused as an x position, as the
    /// message row spacing and, in the health loop, as a fill threshold.
    /// </summary>
    const float ui_toprow_y = 0.06f;
    const float ui_bottomrow_y = 0.9f;
    const float ui_icon_dy = 0.02f;

    /// <summary>
    /// Floating texts: LateUpdate moves and expires them, DrawSpawnTexts draws them.
    /// </summary>
    List<SpawnTextItem> spawnTexts;
    /// <summary>
    /// When true, the checklist window function draws in black as a shadow and then clears the
    /// flag, so only one of the two windows is dark.
    /// </summary>
    bool shadowPass;
    public GUIStyle styleChecklist;
    GUIStyle styleChecklistResized;
    public Texture2D checklistIconTodo, checklistIconDone;

    public Texture2D consoleScreenTextureGetCargo;
    public Texture2D consoleScreenTextureGreen, consoleScreenTextureDistortion;

    public Texture2D iconCap;
    public Texture2D iconSalvaged;
    public Texture2D iconPass;
    public Texture2D iconPassFound;

    [HideInInspector]
    public bool highscores;

    /// <summary>
    /// Set only by SetArrow and read by DrawEdgeIcons. arrowPos is the container's bounds centre
    /// taken at the moment SetArrow is called.
    /// </summary>
    bool showArrow;
    Vector3 arrowPos;
    Container arrowContainer;
    [HideInInspector]
    public bool arrowBounce;

    [HideInInspector]
    public Player player;
    [HideInInspector]
    public Life life;
    Camera camera;
    Cam cam;
    ShootTrail aimTrail;
    [HideInInspector]
    public ContextAction contextAction;
    [HideInInspector]
    public Vector3 aimSource;
    [HideInInspector]
    public Vector2 crosshairPos;
    [HideInInspector]
    public Vector3 aimTarget;
    [HideInInspector]
    public float aimAngle;
    /// <summary>
    /// The score last seen and when it changed. These drive a one-second pulse of the score number
    /// in DrawHud.
    /// </summary>
    int scorePrev;
    float scorePrevTime;

    /// <summary>
    /// The air fraction currently drawn. It drops straight to the real value but rises by at most
    /// 1/1.5 per second, so refilling from empty takes 1.5 s.
    /// </summary>
    float airFracShown;

    /// <summary>
    /// Static, so it is shared by every Hud. OnGUI draws the checklist only while it is non-null.
    /// </summary>
    static Checklist mChecklist;
    public static Checklist checklist
    {
        get { return mChecklist; }
        set { mChecklist = value; }
    }

    /// <summary>
    /// The lists are created here rather than in Init so that messages and spawn texts can be added
    /// before Init. Staying disabled keeps OnGUI and LateUpdate from touching the still-null
    /// player.
    /// </summary>
    void Awake()
    {
        messages = new List<Message>();
        spawnTexts = new List<SpawnTextItem>();
        enabled = false;
    }

    /// <summary>
    /// Picks the Russian or default styles from Text.language and derives variants from them, so
    /// every variant inherits that font. Setting the alignment changes the inspector-assigned style
    /// object itself, not a copy.
    /// </summary>
    void Start()
    {
        if (Text.language == Language.ru)
        {
            styleMessageCur = styleMessageRussian;
            styleIngameCur = styleIngameRussian;
        }
        else
        {
            styleMessageCur = styleMessage;
            styleIngameCur = styleIngame;
        }
        styleMessageCur.alignment = TextAnchor.UpperCenter;
        styleMessageLeft = new GUIStyle(styleMessageCur);
        styleMessageLeft.alignment = TextAnchor.UpperLeft;
        styleMessageSmall = new GUIStyle(styleMessageCur);
        // The small style is 60% of the base size, rounded down: a font size of 30 becomes 18.
        styleMessageSmall.fontSize = Mathf.FloorToInt(0.6f * styleMessageCur.fontSize);
        styleMessageSmallLeft = new GUIStyle(styleMessageSmall);
        styleMessageSmallLeft.alignment = TextAnchor.UpperLeft;
        styleMessageHighlight = new GUIStyle(styleMessageCur);
        // The highlight style shows the text colour the base style defines for its active state.
        styleMessageHighlight.normal.textColor = styleMessageHighlight.active.textColor;

        styleIngameLeft = new GUIStyle(styleIngameCur);
        styleIngameLeft.alignment = TextAnchor.UpperLeft;
    }

    /// <summary>
    /// Must be called before the HUD can draw, because it also enables the component. Camera
    /// references are taken from Global at this point.
    /// </summary>
    public void Init(Player _player, Life _life)
    {
        player = _player;
        life = _life;
        camera = Global.camera;
        cam = Global.cam;

        Color aimTrailColor = new Color(0.7f, 0f, 0f, 0.5f);
        // The aim laser is a dark red line at half alpha, used by LateUpdate.
        aimTrail = new ShootTrail(aimTrailColor, aimTrailColor, 0.03f);

        styleChecklistResized = new GUIStyle(styleChecklist);
        // The checklist font scales with screen height against a 768-pixel reference. A size of 20
        // at a height of 1080 becomes floor(28.125) = 28.
        styleChecklistResized.fontSize = Mathf.FloorToInt(styleChecklistResized.fontSize * (Screen.height / 768f));

        airFracShown = 1;

        // fpsTimeLast is static and so outlives this instance, which is why it is reset here.
        fpsTimeLast = 0;

        enabled = true;
    }

    /// <summary>
    /// Disabling stops OnGUI and LateUpdate. Queued messages and spawn texts are kept.
    /// </summary>
    public void Outit()
    {
        enabled = false;
    }

    void OnGUI()
    {
        // Only layout and repaint events draw. Input events would otherwise repeat the drawing and
        // the per-frame timers.
        if (Event.current.type != EventType.Repaint && Event.current.type != EventType.Layout)
            return;

        DrawPainHaze();

        // The order matters: DrawCrosshair must run before UpdateAim, because UpdateAim uses the
        // crosshairPos and aimSource it has just set. The pain haze is drawn first, so everything
        // else lies on top of it.
        if (Global.mainState == MainState.game)
        {
            DrawEdgeIcons();

            DrawSpawnTexts();

            DrawCrosshair();

            UpdateAim();

            DrawHud();

            if (checklist != null) DrawChecklist();
        }

        if (Global.mainState == MainState.game ||
            Global.mainState == MainState.game_starting ||
            Global.mainState == MainState.dead ||
            Global.mainState == MainState.tutorial_end) // show messages after game over
            DrawMessages();

        // The console state shows only health, caps and ammo.
        if (Global.mainState == MainState.console)
            DrawHudHealthCapsAmmo();
    }

    /// <summary>
    /// Besides the crosshair, this method updates the aim fields, the air bar and the clip-ammo
    /// pips. It runs only in the game state.
    /// </summary>
    void DrawCrosshair()
    {
        aimSource = player.transform.position + player.GetAimSourceOffset();

        if (Controls.aimType == AimType.mouse)
            crosshairPos = Controls.CursorPos;
        else
        {
            // Pad aiming: the crosshair sits at a fixed distance from the aim source, in the
            // direction of the stick.
            Vector2 aimSourcePoint = camera.WorldToScreenPoint(aimSource);
            Vector2 offset = Controls.GetAimAxisOffset();
            // Inside a dead zone of radius 0.2, the crosshair points the way the character faces:
            // left when turned, otherwise right.
            if (offset.sqrMagnitude < 0.2f * 0.2f)
            {
                if (player.character.turned) offset = new Vector2(-1, 0);
                else offset = new Vector2(1, 0);
            }
            offset.Normalize();
            // At zoom factor 1 and a screen height of 1080, the crosshair sits 0.15 × 1080 = 162
            // px from the aim source.
            crosshairPos = aimSourcePoint + offset * cam.GetZoomFactor() * 0.15f * Screen.height;
        }

        // Converts the screen position back to the world at a depth of -cam.GetZoom(), then
        // flattens it to z = 0.
        aimTarget = camera.ScreenToWorldPoint(new Vector3(crosshairPos.x, crosshairPos.y, -cam.GetZoom()));
        aimTarget.z = 0;

        if (Global.mainState == MainState.game)
        {
            if (crosshair_Texture != null)
                GUI.DrawTexture(new Rect(crosshairPos.x - 16, Screen.height - (crosshairPos.y) - 16, 32, 32), crosshair_Texture);
        }

        // Drawn while out of air, and also while the shown fraction is still refilling toward 1.
        if (!life.air || airFracShown < 1)
        {
            float fracTarget = life.GetAirFrac();
            if (fracTarget < 0) fracTarget = 0;

            if (fracTarget > airFracShown)
            {
                // slow growth

                fracTarget = airFracShown + (Time.deltaTime / 1.5f);
                if (fracTarget > 1) fracTarget = 1;
            }

            airFracShown = fracTarget;

            float a = 0.7f;

            float l = Screen.width * 0.3f;
            float w = Screen.width * 0.4f;
            float t = Screen.height * 0.85f;
            float h = Screen.height * 0.03f;

            GUI.color = new Color(0.2f, 0.2f, 0.2f, a);
            // The grey part covers the empty right-hand side. At a screen width of 1920 and a
            // fraction of 0.25, the bar spans x 576 to 1344: white over 576 to 768, grey from 768
            // to 1344.
            GUI.DrawTexture(new Rect(l + w * airFracShown, t, w * (1f - airFracShown), h), oxygen_TextureLarge);

            if (airFracShown > 0)
            {
                GUI.color = new Color(1, 1, 1, a);
                GUI.DrawTexture(new Rect(l, t, w * airFracShown, h), oxygen_TextureLarge);
            }
            GUI.color = Color.white;
        }

        // Setting 1 draws the loaded rounds as a column left of the crosshair, and setting 2 as a
        // row below it.
        if (Global.optionsCrosshairInfo > 0)
        {
            GUI.color = new Color(1, 1, 1, 0.7f);

            Gun w = player.GetCurrentWeapon();
            if (w != null)
                if (w.clipSize > 1)
                {
                    // Pip spacing spreads a full clip over about 30 px, at most 10 px apart. A
                    // clip of 6 gives d = 6 and total = 30, so the pips run from +15 to -15 px
                    // around the crosshair. Clips of size 1 or less are skipped, which also avoids
                    // dividing by zero.
                    float d = (30f / (w.clipSize - 1));
                    if (d > 10) d = 10;
                    d = Mathf.Round(d);
                    int total = Mathf.FloorToInt(d * (w.clipSize - 1));

                    for (int i=0; i<w.ammoInClip; i++)
                    {
                        if (Global.optionsCrosshairInfo == 1)
                            GUI.DrawTexture(new Rect(crosshairPos.x - 20f - 4, Screen.height - crosshairPos.y + (total/2) - Mathf.FloorToInt(i * d) - 4, 8, 8), bullet_Texture);

                        if (Global.optionsCrosshairInfo == 2)
                            GUI.DrawTexture(new Rect(crosshairPos.x - (total/2) + Mathf.FloorToInt(i * d) - 4, Screen.height - crosshairPos.y + 20 - 4, 8, 8), bullet_Texture);
                    }
                }

            GUI.color = Color.white;
        }
    }

    void UpdateAim()
    {
        // d is the crosshair relative to the aim source, in screen pixels with y up.
        Vector2 aimSourcePoint = camera.WorldToScreenPoint(aimSource);
        Vector2 d = crosshairPos - aimSourcePoint;

        // Mouse aiming tilts the camera by the offset as a fraction of the screen. Pad aiming
        // tilts it by half the stick offset.
        if (Controls.aimType == AimType.mouse)
            cam.SetAimTilt(d.x / Screen.width, -d.y / Screen.height);
        else
        {
            Vector2 ofs = Controls.GetAimAxisOffset() * 0.5f;
            cam.SetAimTilt(ofs.x, -ofs.y);
        }

        // Vector2.Angle is unsigned (0–180). Below the source, it becomes 360 minus the angle, so
        // straight down gives 270 and straight up gives 90.
        aimAngle = Vector2.Angle(new Vector2(1, 0), d);
        if (crosshairPos.y < aimSourcePoint.y) aimAngle = 360 - aimAngle;

        Container curCont = player.containerObject.container;
        if (curCont != null) aimAngle -= curCont.camAngleOffset;
        // A turned character mirrors the angle: 0 becomes 180 and 270 becomes -90.
        if (player.GetComponent<Character>().turned)
            aimAngle = 180f - aimAngle;

        // C#'s % keeps the sign, so the result lies between -360 and 360 rather than always being
        // positive.
        aimAngle %= 360f;

        // The angle becomes a fraction of a turn, so 90° gives 0.25.
        if (player.isAiming && Global.mainState == MainState.game)
            player.aimAnimationPos = aimAngle / 360f;
    }

    void DrawMessages()
    {
        if (messages.Count > 0)
        {
            float dy = ui_toprow_y;

            float y1 = 0.7f - (messages.Count - 1) * dy;
            // The loop runs backwards so that RemoveAt does not skip the next message.
            for (int i = messages.Count - 1; i >= 0; i--)
            {
                Message m = messages[i];
                // A message's time starts as a duration and becomes an absolute expiry on its
                // first draw. A 3 s message first drawn at Time.time 10 disappears after 13,
                // however long it waited in the queue.
                if (!m.started)
                {
                    m.started = true;
                    m.time += Time.time;
                }

                ShowLabel(0, y1 + i * dy, 1, 1, m.txt, styleMessageCur);

                if (Time.time > m.time)
                    messages.RemoveAt(i);
            }
        }

        if (statusMessage != null)
        {
            if (!statusMessage.started)
            {
                statusMessage.started = true;
                statusMessage.time += Time.time;
            }

            ShowLabel(0, 0.8f, 1, 1, statusMessage.txt, styleMessageHighlight);

            if (Time.time > statusMessage.time)
                statusMessage = null;
        }

        if (contextAction != null)
        {
            // Unity's == reports a destroyed object as null, so the prompt disappears once its
            // object is destroyed.
            if (contextAction.gameObject == null)
                contextAction = null;
            else
                ShowLabel(0, 0.5f, 1, 0.75f, Controls.useAbbrev + ": " + contextAction.message, styleIngameCur, colMessageContext);
        }
    }

    void DrawHud()
    {
        // The salvage row starts at x = 0.06 on the bottom row, and its icons start 50 px further
        // right.
        float ui0x = ui_toprow_y;
        float ui0y = ui_bottomrow_y;
        float ui0dx = ui0x + 50f / Screen.width;

        float sdx = 0.75f;

        float sscorex = 0.38f;
        float sscore2x = 0.57f;
        float sscorey = ui_toprow_y;

        DrawHudHealthCapsAmmo();

        // salvaged items

        int salvageCount = player.collected.Count;
        // A taken sector pass counts as one more salvaged item and is drawn after the collected
        // icons.
        if (player.sectorPassTaken) salvageCount++;

        if (salvageCount > 0)
        {
            ShowIcon(ui0x, ui0y + ui_icon_dy, iconSalvaged);
            ShowLabel(ui0x + 10f / Screen.width, ui0y, 1, 1, ":", styleMessageLeft);

            float salvageDx = 42 / (float)Screen.width;

            // more items = less dx
            float dxAdd = 0;
            if (salvageCount > 1)
            {
                // The spacing shrinks so the row fits between its start and x = 0.75, but it never
                // exceeds the 42 px icon step. At a width of 1920, the full step holds until
                // roughly 30 items.
                dxAdd = (sdx - ui0dx - salvageDx) / (salvageCount - 1);
                if (dxAdd > salvageDx) dxAdd = salvageDx;
            }

            float sx = ui0dx;

            for (int i = 0; i < player.collected.Count; i++)
            {
                ShowIcon(sx, ui0y + ui_icon_dy, player.collected[i].iconTexture);
                sx += dxAdd;
            }

            if (player.sectorPassTaken)
                ShowIcon(sx, ui0y + ui_icon_dy, iconPass);
        }

        // score

        if (!Global.hideHighscores)
        {
            ShowLabel(sscorex, sscorey, 1, 1, Text.Get("HUD_SCORE"), styleMessageLeft);

            // A score change restarts a one-second pulse. During the pulse, a second copy of the
            // score grows up to 2.5 times the font size and fades from alpha 1 to 0.
            if (player.score != scorePrev)
            {
                scorePrevTime = Time.time;
                scorePrev = player.score;
            }
            if (scorePrevTime > Time.time - 1)
            {
                float fac = 1 + 1.5f * (Time.time - scorePrevTime);
                GUIStyle st = new GUIStyle(styleMessageLeft);
                st.fontSize = (int)(st.fontSize * fac);
                st.normal.textColor = new Color(0.27f, 0.68f, 0.82f, 1 - (Time.time - scorePrevTime));
                // Shifts the enlarged copy up and left by half its size growth, so it grows around
                // its origin. A font of 30, after 0.5 s, becomes 52, giving an 11 px shift.
                float offfs = ((st.fontSize - styleMessageCur.fontSize) / 2) / (float)Screen.width;
                ShowLabel(sscorex - offfs, sscorey - offfs, 1, 1, player.score.ToString(), st);
            }

            ShowLabel(sscore2x, sscorey, 1, 1, player.score.ToString(), styleMessageLeft);

            if (Global.gameMode != GameMode.tutorial)
            {
                // The highscore data comes from Global.player, not from the player passed to Init.
                Highscore hs = Global.player.nextHighscorePossible;
                string next = string.Empty;
                if (hs != null)
                {
                    next = Text.Get("HUD_NEXT") + " " + hs.pos + ". " + hs.name + " - " + hs.score;
                }
                else if (player.score > 0 )
                {
                    // A positive score with no reachable entry ahead shows one of two texts,
                    // depending on whether Global.player.nextHighscore is null.
                    if (Global.player.nextHighscore == null)
                        next = Text.Get("HUD_TOPSCORE"); // can't reach top
                    else
                        next = Text.Get("HUD_TOPSCORE_RET");
                }

                // Placed 1.1 font heights below the score row, centred across the full width.
                ShowLabel(0, sscorey + styleMessageCur.fontSize * 1.1f / Screen.height, 1, 1, next, styleMessageSmall);
            }
        }

        if (Global.cheat)
        {
            // The FPS value is smoothed with a weight of 0.01 per frame. The zero check avoids
            // dividing by a zero frame time.
            if (Time.deltaTime > 0)
                fps = Mathf.Lerp(fps, 1f / Time.deltaTime, 0.01f);

            // The displayed value is sampled every 0.5 s, so the readout does not flicker.
            if (fpsTimeLast < Time.time - 0.5f)
            {
                fpsSlow = fps;
                fpsTimeLast = Time.time;
            }
            ShowLabel(0.03f, 0.03f, 0.5f, 0.1f, "FPS: " + fpsSlow.ToString("0"), styleMessageSmallLeft);
        }
    }

    void DrawHudHealthCapsAmmo()
    {
        // health

        float hpx = ui_toprow_y;
        float hpy = ui_toprow_y;
        float hpdx = 36f / Screen.width;
        float hpbx = 0.8f;
        float hpby = ui_bottomrow_y;

        // cap

        float capdx = 0.84f;

        // ammo

        float hudsp = 0.75f;
        float hudammoy = ui_toprow_y;
        float hudammodx = 0.04f;

        // Health is drawn in chunks of regenChunk, one icon per chunk. With hp 20, maxHp 40 and
        // regenChunk 10, the loop covers i = 0..4 and gives two full icons, two empty ones and
        // nothing for i = 4.
        float curHpFrac = life.hp / life.regenChunk;
        float maxHpFrac = life.maxHp / life.regenChunk;

        for (int i = 0; i <= maxHpFrac; i++)
        {
            // Passed as the size factor of ShowIcon, so a partly filled chunk is drawn smaller,
            // down to 20% size.
            float a = Mathf.Clamp(curHpFrac - i, 0.2f, 1f);

            if (curHpFrac - i > ui_icon_dy)
            {
                // pulse
                if (curHpFrac > 1 || Time.time % 0.7f < 0.4f)
                    ShowIcon(hpx + hpdx * i, hpy + ui_icon_dy, life_Texture, a);
            }
            else if (maxHpFrac - i > ui_icon_dy)
                ShowIcon(hpx + hpdx * i, hpy + ui_icon_dy, life_Texture_empty, 1);
        }

        // cap
        if (UpgradesMeta.IsUnlocked(UpgradeEffectMeta.upgrade_menu) && Global.gameMode != GameMode.tutorial)
        {
            // Caps are shown only once the upgrade menu is unlocked, and never in the tutorial.
            ShowIcon(hpbx, hpby, iconCap);
            ShowLabel(hpbx + 8 / (float)Screen.width, hpby, 1, 1, ":", styleMessageLeft);
            ShowLabel(capdx, hpby, 1, 1, player.caps.ToString(), styleMessageLeft);
        }

        // draw ammo

        Gun g = player.GetCurrentWeapon();
        Gun g2 = player.GetCurrentOtherWeapon();

        int total = 0;
        int totalOther = 0;

        // The font height as a fraction of the screen height, used to stack the ammo rows.
        float ysp = (float)styleMessageCur.fontSize / Screen.height;

        // draw alternative weapon (50% alpha)

        if (g2 != null)
            totalOther = DrawHudGun(g2, hudsp + 0.025f, hudammoy + ysp * 0.6f, hudammodx, ui_icon_dy, false, new Color(1, 1, 1, 0.5f));

        // draw current weapon (100% alpha)

        total = DrawHudGun(g, hudsp, hudammoy, hudammodx, ui_icon_dy, true, Color.white);

        // When the current weapon has no ammo left but the other weapon does, a hint names the
        // weapon-switch key.
        if (total == 0 && totalOther > 0)
            ShowLabel(hudsp, hudammoy + ysp * 1.6f, 1, 1, Controls.GetKeyString(Key.weapon_switch) + ": " + Text.Get("HUD_SWITCH"), styleMessageSmallLeft);
    }

    /// <summary>
    /// Returns the rounds in the clip plus the rounds from player.AskAmmo. Returns 0 for no gun,
    /// which lets the caller compare the two weapons.
    /// </summary>
    int DrawHudGun(Gun gun, float x, float y, float ammo_dx, float icon_dy, bool clip_separate, Color c)
    {
        if (gun == null) return 0;

        GUI.color = c;

        ShowIcon(x, y + icon_dy, gun.icon);

        int ber = player.AskAmmo(gun.ammoType);
        int clip = gun.ammoInClip;

        string ammoStr;
        // The current weapon shows clip/rest, for example "4/20". The other weapon, or a clip size
        // of 0, shows the sum, "24". Infinite ammo shows "-", but the count it returns is
        // unchanged.
        if (clip_separate && gun.clipSize > 0)
            ammoStr = clip + "/" + ber;
        else
            ammoStr = (clip + ber).ToString();
        if (gun.ammoType == AmmoType.infinite)
            ammoStr = "-";

        ShowLabel(x + ammo_dx, y, 1, 1, ammoStr, styleMessageLeft, c);

        return clip + ber;
    }

    void DrawSpawnTexts()
    {
        if (spawnTexts.Count > 0)
        {
            float fac = cam.GetZoomFactor();
            // The default size comes from the zoom, 18 × factor × 0.5: a factor of 2 gives 18.
            // Items with a negative size scale this by height/768, so 18 becomes 25 at 1080.
            int fsDef = Mathf.RoundToInt(18 * (fac * 0.5f));

            foreach (SpawnTextItem t in spawnTexts)
            {
                int fs = t.fontSize;
                // Sizes of 1 or less are not drawn.
                if (fs < 0) fs = Mathf.FloorToInt(fsDef * (Screen.height / 768f));
                if (fs > 1)
                {
                    // The shared left style is resized for each item, so it keeps whatever size
                    // the last drawn item used.
                    styleIngameLeft.fontSize = fs;
                    Vector3 p = t.pos;

                    Vector2 pl = camera.WorldToScreenPoint(p);
                    pl.y = Screen.height - pl.y;

                    // Shifts the block left by 0.2 × font size per character of its first line: 10
                    // characters at 20 px give 40 px. Each item needs at least one line.
                    float dxOffs = t.messages[0].Length * fs * 0.2f;

                    float dy = 0;

                    foreach (string msg in t.messages)
                    {
                        Color c = Color.white;
                        // Message types without a case here keep white.
                        switch(t.mt)
                        {
                            case MessageType.info: c = colMessageInfo; break;
                            case MessageType.pickup: c = colMessagePickup; break;
                            case MessageType.voice: c = colMessageVoice; break;
                            case MessageType.damage: c = colMessageDamage; break;
                            case MessageType.damage_special: c = colMessageDamageSpecial; break;
                            case MessageType.system: c = colMessageSystem; break;
                                
                        }
                        GUI.color = c;
                        GUI.Label(new Rect(pl.x - dxOffs, pl.y - dy, Screen.width, Screen.height * 0.25f), msg, styleIngameLeft);

                        // dy becomes more negative each line, so later lines are drawn lower, one
                        // font size apart.
                        dy = dy - fs;
                    }
                    GUI.color = Color.white;

                    if (t.texture != null)
                    {
                        // The optional icon is 32 px wide and placed 4 px left of the text.
                        GUI.DrawTexture(new Rect(pl.x - dxOffs - 32 - 4, pl.y, 32, 32), t.texture);
                    }
                }
            }
        }
    }

    void DrawPainHaze()
    {
        // Pain is used directly as alpha for a full-screen overlay. It is drawn in every state, so
        // it needs the player from Init.
        if (player.pain > 0)
        {
            GUI.color = new Color(1, 1, 1, player.pain);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), painOverlayTexture, ScaleMode.StretchToFill);
            GUI.color = Color.white;
        }
    }

    /// <summary>
    /// Puts the texture on the start container's console screen. A null texture, or no start
    /// container, leaves the screen unchanged.
    /// </summary>
    public void SetConsoleScreen(Texture t)
    {
        if (t != null)
        {
            Container startContainer = Container.GetStartContainer();
            if (startContainer != null)
                startContainer.transformConsoleScreen.renderer.material.mainTexture = t;
        }
    }

    void ShowIcon(float x, float y, Texture t)
    {
        ShowIcon(x, y, t, 1);
    }

    /// <summary>
    /// x and y are screen fractions marking the icon's centre. The icon keeps its texture's pixel
    /// size, scaled by frac.
    /// </summary>
    void ShowIcon(float x, float y, Texture t, float frac)
    {
        float bxs = Screen.width * x;
        float bys = Screen.height * y;

        float w = t.width * frac;
        float h = t.height * frac;

        GUI.DrawTexture(new Rect(bxs - w / 2, bys - h / 2, w, h), t);
    }

    public void LateUpdate()
    {
        // The loop runs backwards so that removal is safe. Surviving texts drift by their velocity
        // each frame.
        for (int i = spawnTexts.Count - 1; i >= 0; i--)
        {
            SpawnTextItem t = spawnTexts[i];
            if (Time.time > t.deathTime)
            {
                spawnTexts.RemoveAt(i);
            }
            else
            {
                t.pos = t.pos + t.vel * Time.deltaTime;
            }
        }

        // The laser shows only in the game state, for the sixshooter with rotatorLaser, while the
        // player is aiming and nothing clickable is under the cursor. It uses the aim values set
        // by the last OnGUI.
        if (Global.mainState == MainState.game && player.rotatorLaser && player.GetCurrentWeapon() != null &&
            player.GetCurrentWeapon().resourceType == ResourceObject.weapon_sixshooter &&
            player.isAiming && player.clickableUnderCursor == null)
        {
            Vector3 dir = aimTarget - aimSource;

            int lmask = Layer.Mask(LC.platform, LC.hull, LC.enemy, LC.box, LC.enemy_hit);

            RaycastHit hit;
            // The laser stops at the first hit on the listed layers, and otherwise runs 100 units
            // along the aim direction. Both ends are pushed 0.5 along z.
            if (Physics.Raycast(aimSource, dir, out hit, float.PositiveInfinity, lmask))
            {
                aimTrail.Show(aimSource + new Vector3(0, 0, 0.5f), hit.point + new Vector3(0, 0, 0.5f), 10);
            }
            else
            {
                dir.Normalize();
                aimTrail.Show(aimSource + new Vector3(0, 0, 0.5f), aimSource + dir * 100, 10);
            }
        }
        else
        {
            aimTrail.Hide();
        }
    }

    public void DrawChecklist()
    {
        // Draws the same window twice, with distinct ids so IMGUI tracks both. The second copy is
        // offset by (2, 1) pixels from the first.
        Rect wr = Menu.RelRect(0.6f, 0.15f, 0.35f, 0.8f);

        shadowPass = true;
        GUILayout.Window(0, wr, DrawChecklistWindow, string.Empty, styleChecklistResized);

        wr.x += 2;
        wr.y += 1;
        GUILayout.Window(1, wr, DrawChecklistWindow, string.Empty, styleChecklistResized);
    }

    void DrawChecklistWindow(int id)
    {
        if (shadowPass)
            GUI.color = Color.black;

        GUILayout.Label(Text.Get("HUD_CHECKLIST"), styleChecklistResized);
        foreach (ChecklistItem i in checklist.items)
        {
            // Locked items and items whose text starts with "(SYS)" are hidden.
            if (!i.unlocked || i.text.StartsWith("(SYS)")) continue;

            GUILayout.BeginHorizontal();
            Texture t;
            if (i.done) t = checklistIconDone;
            else t = checklistIconTodo;

            GUILayout.Label(t, styleChecklistResized, GUILayout.Width(styleChecklistResized.fontSize), GUILayout.Height(styleChecklistResized.fontSize));
            GUILayout.Label(" " + i.text, styleChecklistResized);
            GUILayout.EndHorizontal();
        }
        GUI.color = Color.white;
        shadowPass = false;
    }

    /// <summary>
    /// Passing null hides the arrow. Every call stops the bounce, so callers must set arrowBounce
    /// again afterwards if they want it.
    /// </summary>
    public void SetArrow(Container c)
    {
        if (c == null)
        {
            showArrow = false;
            arrowContainer = null;
        }
        else
        {
            showArrow = true;
            arrowPos = c.GetBounds().center;
            arrowContainer = c;
        }

        arrowBounce = false;
    }

    void DrawEdgeIcons()
    {
        // The comparer's order is reversed, and that decides which icons are drawn later and end
        // up on top.
        List<Container> containers = Container.GetUnexploredContainers();
        containers.Sort(new ContainerPlayerDistComparer());
        containers.Reverse();

        foreach (Container c in containers)
        {
            DrawEdgeIcon(edgeIconContainer, c.GetBounds().center, c.playerDist, false, 48);
        }

        // The home arrow is hidden while the player is inside the target container.
        if (showArrow && arrowContainer != null && player.containerObject.container != arrowContainer)
        {
            float dist = (arrowPos - player.transform.position).magnitude;

            DrawEdgeIcon(edgeIconHome, arrowPos, dist, arrowBounce, 64);
        }
    }

    void DrawEdgeIcon(Texture2D icon, Vector3 pos3d, float dist, bool bounce, float size)
    {
        Vector3 pos = camera.WorldToScreenPoint(pos3d);
        pos.z = 2.0f;

        float edge = 24;

        Vector3 screenPos = pos;
        // Clamps the point to at least 24 px from each screen edge. On-screen points stay where
        // they are; off-screen ones stick to the border.
        if (pos.x < edge)
            screenPos.x = edge;
        else if (pos.x > Screen.width - edge)
            screenPos.x = Screen.width - edge;

        if (pos.y < edge)
            screenPos.y = edge;
        else if (pos.y > Screen.height - edge)
            screenPos.y = Screen.height - edge;

        screenPos.y = Screen.height - screenPos.y;

        // The scale from the distance mapping is kept at 0.4 or more.
        float s = Utils.TransformValue(dist, 20f, 100f, 1f, 0.4f);
        if (s < 0.4f) s = 0.4f;

        if (bounce)
        {
            // sin((5t) mod π) rises from 0 to 1 and back about every 0.63 s. The icon hops toward
            // the screen centre by up to 0.15 × scale of the distance.
            float x = Mathf.Sin((Time.time * 5) % Mathf.PI);

            Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
            screenPos = Vector2.Lerp(screenPos, center, x * s * 0.15f);
        }

        float ss = size * s;

        Rect vr = new Rect(screenPos.x - ss / 2f, screenPos.y - ss / 2f, ss, ss);

        GUI.DrawTexture(vr, icon);
    }

    /// <summary>
    /// Rectangles are screen fractions: x_from 0.38 on a 1920-wide screen is 729.6 px. A black copy
    /// offset by (2, 1) px is drawn first as a shadow.
    /// </summary>
    public static void ShowLabel(float x_from, float y_from, float x_to, float y_to, string str, GUIStyle style)
    {
        GUI.color = Color.black;
        GUI.Label(new Rect(
            Screen.width * x_from + 2,
            Screen.height * y_from + 1,
            Screen.width * (x_to - x_from),
            Screen.height * (y_to - y_from)), str, style);
        GUI.color = Color.white;
        GUI.Label(new Rect(
            Screen.width * x_from,
            Screen.height * y_from,
            Screen.width * (x_to - x_from),
            Screen.height * (y_to - y_from)), str, style);
    }


    public static void ShowLabel(float x_from, float y_from, float x_to, float y_to, string str, GUIStyle style, Color c)
    {
        // The shadow takes c's alpha, so fading labels also fade their shadow. GUI.color is reset
        // to white afterwards.
        Color shadow = Color.black;
        shadow.a = c.a;

        GUI.color = shadow;
        GUI.Label(new Rect(
            Screen.width * x_from + 2,
            Screen.height * y_from + 1,
            Screen.width * (x_to - x_from),
            Screen.height * (y_to - y_from)), str, style);
        GUI.color = c;
        GUI.Label(new Rect(
            Screen.width * x_from,
            Screen.height * y_from,
            Screen.width * (x_to - x_from),
            Screen.height * (y_to - y_from)), str, style);

        GUI.color = Color.white;
    }

    public static string ShowField(float x_from, float y_from, float x_to, float y_to, string str, int max_length, GUIStyle style)
    {
        // Naming and focusing the field sends keystrokes to it on every call.
        GUI.SetNextControlName("Input");
        if (style == null)
            str = GUI.TextField(new Rect(
                Screen.width * x_from,
                Screen.height * y_from,
                Screen.width * (x_to - x_from),
                Screen.height * (y_to - y_from)), str, max_length);
        else
            str = GUI.TextField(new Rect(
                Screen.width * x_from,
                Screen.height * y_from,
                Screen.width * (x_to - x_from),
                Screen.height * (y_to - y_from)), str, max_length, style);
        GUI.FocusControl("Input");

        string s = string.Empty;
        // Keeps only ASCII letters, digits, _, -, / and ., applied after TextField's length limit:
        // "a b!c" returns "abc". Callers get the filtered text back.
        for (int i = 0; i < str.Length; i++)
        {
            char c = str[i];
            if ((c >= 'a' && c <= 'z') ||
                (c >= 'A' && c <= 'Z') ||
                (c >= '0' && c <= '9') ||
                (c == '_') ||
                (c == '-') ||
                (c == '/') ||
                (c == '.'))
                s += str[i];
        }
        return s;
    }

    public static void ShowRect(float x_from, float y_from, float x_to, float y_to, Texture tex)
    {
        // Stretches the texture over the rectangle given in screen fractions.
        GUI.DrawTexture(new Rect(
            Screen.width * x_from,
            Screen.height * y_from,
            Screen.width * (x_to - x_from),
            Screen.height * (y_to - y_from)), tex);
    }

    # region messages

    public void ShowMessage(string str, float time)
    {
        // Replaces all queued messages with this single one.
        messages.Clear();
        messages.Add(new Message(str, time));
    }

    public void AddMessage(string str, float time)
    {
        // The newest message appears at the bottom of the column.
        messages.Add(new Message(str, time));
    }

    # endregion

    #region status message

    public void ShowStatus(string str)
    {
        // Shows for 5 s from its first draw.
        statusMessage = new Message(str, 5);
    }

    public void ShowStatus(float delay, string str, float dur)
    {
        // Sets the status after the delay. A later call overwrites any status shown by then.
        StartCoroutine(CShowStatus(delay, str, dur));
    }

    IEnumerator CShowStatus(float delay, string str, float dur)
    {
        yield return new WaitForSeconds(delay);

        statusMessage = new Message(str, dur);
    }

    # endregion

    # region aim

    /// <summary>
    /// Static, so the FPS smoothing carries over between Hud instances.
    /// </summary>
    static float fpsTimeLast;
    static float fps;
    static float fpsSlow;

    # endregion

    #region context action

    public void SetContextAction(ContextAction action)
    {
        // Null hides the prompt.
        contextAction = action;
    }

    #endregion

    # region spawn texts

    /// <summary>
    /// A font size of -1 selects the zoom-based default in DrawSpawnTexts.
    /// </summary>
    public void SpawnText(string message, MessageType mt, Vector2 pos, Vector3 up, bool player, float height)
    {
        SpawnText(message, mt, null, pos, up, player, -1, height, false);
    }

    public void SpawnText(string message, MessageType mt, Vector2 pos, Vector3 up, bool player, float height, bool eternal)
    {
        SpawnText(message, mt, null, pos, up, player, -1, height, eternal);
    }

    public void SpawnText(string message, MessageType mt, Vector2 pos, Vector3 up, bool player, int font_size, float height)
    {
        SpawnText(message, mt, null, pos, up, player, font_size, height, false);
    }

    public void SpawnText(string message, MessageType mt, Texture2D texture, Vector2 pos, Vector3 up, bool player, int font_size, float height)
    {
        SpawnText(message, mt, texture, pos, up, player, font_size, height, false);
    }

    public void SpawnText(string message, MessageType mt, Texture2D texture, Vector2 pos, Vector3 up, bool player, int font_size, float height, bool eternal)
    {
        // Before a new player text is added, existing player texts move up by the world distance
        // matching 2.1 font sizes on screen, so the new one does not overlap them. An 18 px font
        // gives 37.8 px.
        if (player)
        {
            int fs = font_size;
            // Uses the same zoom-based default as DrawSpawnTexts, but without the screen-height
            // scaling.
            if (fs < 0)
                fs = Mathf.RoundToInt(18 * (cam.GetZoomFactor() * 0.5f));

            Vector3 old = Global.player.transform.position;
            Vector3 screenOldPos = camera.WorldToScreenPoint(old);
            screenOldPos += new Vector3(0, fs * 2.1f, 0);
            Vector3 worldPosNew = camera.ScreenToWorldPoint(screenOldPos);

            Vector3 diff = worldPosNew - old;
            foreach (SpawnTextItem i in spawnTexts)
            {
                if (i.player)
                    i.pos += diff;
            }
        }

        spawnTexts.Add(new SpawnTextItem(message, mt, texture, pos, up, player, font_size, height, eternal));
    }

    public void ClearSpawnTexts()
    {
        // Removes every text at once, including those marked eternal.
        spawnTexts.Clear();
    }

    #endregion
}
