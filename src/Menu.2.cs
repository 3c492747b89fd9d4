/*
 * Wraps Unity's immediate-mode GUILayout calls for the menu (labels, buttons, toggles, text
 * fields, textures), sizes them relative to the screen, and plays menu sounds and tooltips as
 * feedback. When shadowPass is above zero, the wrappers draw a black or fully transparent copy of
 * each control; buttons then report no press and toggles keep their value. In the normal pass they
 * return the user's input and call CheckTooltip and CheckButtonSounds. Label and button styles are
 * cached per size and style by UpdateLayout, which the label and button wrappers call before
 * indexing that cache.
 */
using UnityEngine;
using System;



public partial class Menu : MonoBehaviour
{
    #region UI Layout Helper Functions

    string LayoutTextField(string text, int max_length, UISize size, params GUILayoutOption[] options)
    {
        // In the shadow pass the field is tinted fully transparent, so it gets no shadow copy;
        // GUI.color is set back to white afterwards so the tint does not carry over to later
        // controls.
        if (shadowPass > 0)
        {
            GUI.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        }

        string result;
        if (size == UISize.medium)
        {
            result = GUILayout.TextField(text, max_length, styleTextFieldMedium, options);
        }
        else
        {
            result = GUILayout.TextField(text, max_length, styleTextFieldSmall, options);
        }

        GUI.color = Color.white;
        return result;
    }

    string LayoutTextFieldPassword(string text, char mask_char, int max_length, UISize size, params GUILayoutOption[] options)
    {
        if (shadowPass > 0)
        {
            GUI.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        }

        string result;
        if (size == UISize.medium)
        {
            result = GUILayout.PasswordField(text, mask_char, max_length, styleTextFieldMedium, options);
        }
        else
        {
            result = GUILayout.PasswordField(text, mask_char, max_length, styleTextFieldSmall, options);
        }

        GUI.color = Color.white;
        return result;
    }

    void LayoutTexture(Texture tex, bool with_shadow, params GUILayoutOption[] options)
    {
        if (shadowPass > 0)
        {
            // Textures get a black shadow only when with_shadow is set; otherwise their
            // shadow-pass copy is invisible.
            GUI.color = with_shadow ? Color.black : new Color(0.0f, 0.0f, 0.0f, 0.0f);
        }

        GUILayout.Label(tex, options);
        GUI.color = Color.white;
    }

    bool LayoutImageButton(Texture tex, params GUILayoutOption[] options)
    {
        if (shadowPass > 0)
        {
            GUI.color = Color.black;
            GUILayout.Button(tex, options);
            GUI.color = Color.white;

            return false;
        }
        else
        {
            bool pressed = GUILayout.Button(tex, options);
            CheckButtonSounds(tex.name, pressed);
            return pressed;
        }
    }

    bool LayoutToggle(bool val, string text, params GUILayoutOption[] options)
    {
        if (shadowPass > 0)
        {
            GUI.color = Color.black;
            GUILayout.Toggle(val, text, options);
            GUI.color = Color.white;

            return val;
        }
        else
        {
            bool newval = GUILayout.Toggle(val, text, options);
            // The click sound plays only when the toggle turns from off to on, not when it is
            // switched off.
            CheckButtonSounds(text, newval && !val);
            return newval;
        }
    }

    void LayoutOnlineMessage(UISize size, UIStyle style)
    {
        // Each of the three parts appears only when its text is non-empty; the link text is drawn
        // as a button that opens Global.onlineMessageUrl.
        if (Global.onlineMessage1 != String.Empty)
        {
            LayoutLabel(Global.onlineMessage1, size, style);
        }

        if (Global.onlineMessageLink != String.Empty)
        {
            if (LayoutButton(Global.onlineMessageLink, size, style))
            {
                Application.OpenURL(Global.onlineMessageUrl);
            }
        }

        if (Global.onlineMessage2 != String.Empty)
        {
            LayoutLabel(Global.onlineMessage2, size, style);
        }
    }

    /// <summary>
    /// Font heights as fractions of the screen height, indexed by UISize value; for example 0.05 at
    /// a 720-pixel-high screen gives a font size of 36.
    /// </summary>
    static readonly float[] fontSizes = { 0.033f, 0.025f, 0.05f };

    public static float RelX(float x)
    {
        return x * Screen.width;
    }

    public static float RelY(float y)
    {
        return y * Screen.height;
    }

    /// <summary>
    /// x, y, width and height are fractions of the screen.
    /// </summary>
    public static Rect RelRect(float x, float y, float w, float h)
    {
        return new Rect(RelX(x), RelY(y), RelX(w), RelY(h));
    }

    /// <summary>
    /// Builds the label and button styles of each size and UIStyle, and the large window, again
    /// whenever the screen height changes. OnGUI calls it before drawing.
    /// </summary>
    void UpdateLayout()
    {
        // Rebuilding allocates new GUIStyle objects, so this early return keeps repeated calls
        // cheap until the height changes.
        if (stylesHeight == Screen.height && labelStyles != null)
        {
            return;
        }
        stylesHeight = Screen.height;
        int n = (int)UIStyle.max;
        labelStyles = new GUIStyle[(int)UISize.max * n];
        buttonStyles = new GUIStyle[(int)UISize.max * n];
        // Index i encodes size * n + style, so i / n recovers the size and i % n the style; with
        // three styles, index 4 would be size 1, style 1.
        for (int i = 0; i < labelStyles.Length; i++)
        {
            int fontSize = Mathf.RoundToInt(fontSizes[i / n] * Screen.height);
            // Copies of styleLabel and styleButton are made so that setting a font size or color
            // here leaves the base styles unchanged.
            labelStyles[i] = new GUIStyle(styleLabel);
            buttonStyles[i] = new GUIStyle(styleButton);
            labelStyles[i].fontSize = buttonStyles[i].fontSize = fontSize;
            labelStyles[i].normal.textColor = buttonStyles[i].normal.textColor = styleColors[i % n];
        }
        styleTextFieldMedium.fontSize = Mathf.RoundToInt(fontSizes[(int)UISize.medium] * Screen.height);
        styleTextFieldSmall.fontSize = styleCargo.fontSize = Mathf.RoundToInt(fontSizes[(int)UISize.small] * Screen.height);
        // The large menu window leaves a 10% margin on each side and 8% at top and bottom, since
        // 0.1 + 0.8 = 0.9 and 0.08 + 0.84 = 0.92.
        windowRectLargeMenu = RelRect(0.1f, 0.08f, 0.8f, 0.84f);
        cargoCol1Width = cargoFieldWidth + RelX(0.05f);
    }

    void LayoutLabel(string text, UISize size)
    {
        LayoutLabel(text, null, size, UIStyle.normal);
    }

    void LayoutLabel(string text, UISize size, UIStyle style, params GUILayoutOption[] options)
    {
        LayoutLabel(text, null, size, style, options);
    }

    void LayoutLabel(string text, string tooltip, UISize size)
    {
        LayoutLabel(text, tooltip, size, UIStyle.normal);
    }

    void LayoutLabel(string text, string tooltip, UISize size, UIStyle style, params GUILayoutOption[] options)
    {
        UpdateLayout();
        if (shadowPass > 0)
        {
            GUI.color = Color.black;
        }
        // Same index layout as UpdateLayout: size times the style count, plus the style.
        GUILayout.Label(text, labelStyles[(int)size * (int)UIStyle.max + (int)style], options);
        GUI.color = Color.white;
        // Tooltips are checked only in the normal pass, so the shadow copy never sets
        // tooltipOverride.
        if (shadowPass == 0)
        {
            CheckTooltip(tooltip);
        }
    }

    bool LayoutButton(string text, UISize size)
    {
        return LayoutButton(text, null, size, UIStyle.normal);
    }

    bool LayoutButton(string text, UISize size, UIStyle style)
    {
        return LayoutButton(text, null, size, style);
    }

    bool LayoutButton(string text, string tooltip, UISize size)
    {
        return LayoutButton(text, tooltip, size, UIStyle.normal);
    }

    /// <summary>
    /// Like LayoutImageButton, the shadow pass draws a black copy and never reports a press.
    /// </summary>
    bool LayoutButton(string text, string tooltip, UISize size, UIStyle style)
    {
        UpdateLayout();
        GUIStyle st = buttonStyles[(int)size * (int)UIStyle.max + (int)style];
        if (shadowPass > 0)
        {
            GUI.color = Color.black;
            GUILayout.Button(text, st);
            GUI.color = Color.white;
            return false;
        }

        bool pressed = GUILayout.Button(text, st);
        CheckTooltip(tooltip);
        CheckButtonSounds(text, pressed);
        return pressed;
    }

    /// <summary>
    /// Shows the tooltip while the mouse is over the last layout control. Rects are only real in
    /// the repaint event.
    /// </summary>
    void CheckTooltip(string tooltip)
    {
        if (!string.IsNullOrEmpty(tooltip) && Event.current.type == EventType.Repaint && GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition))
        {
            tooltipOverride = tooltip;
        }
    }

    void CheckButtonSounds(bool clicked)
    {
        if (clicked)
        {
            MenuSound(MenuSoundType.clicked);
        }
    }

    void CheckButtonSounds(string id, bool clicked)
    {
        // Outside the repaint event GetLastRect is not meaningful, so an empty Rect is passed; the
        // callee only uses it during repaint.
        CheckButtonSounds(id, Event.current.type == EventType.Repaint ? GUILayoutUtility.GetLastRect() : new Rect(), clicked);
    }

    /// <summary>
    /// The hover sound plays once when the mouse enters control id; leaving it lets it play again.
    /// </summary>
    void CheckButtonSounds(string id, Rect r, bool clicked)
    {
        // The click sound is tried on whatever event reports the press, before the repaint-only
        // hover check.
        CheckButtonSounds(clicked);
        if (Event.current.type != EventType.Repaint)
        {
            return;
        }
        bool over = r.Contains(Event.current.mousePosition);
        if (over && id != lastHover)
        {
            lastHover = id;
            MenuSound(MenuSoundType.over);
        }
        else if (!over && id == lastHover)
        {
            lastHover = string.Empty;
        }
    }
    #endregion

    #region Misc Functions

    /// <summary>
    /// Maps quality levels 0 to 2 to localized names; any other level shows "???".
    /// </summary>
    string GetQualityString(int level)
    {
        switch (level)
        {
            case 0: return Text.Get("MENUOPTIONS_QUALITY_FAST");
            case 1: return Text.Get("MENUOPTIONS_QUALITY_GOOD");
            case 2: return Text.Get("MENUOPTIONS_QUALITY_EPIC");
        }

        return "???";
    }

    public void MenuSound(MenuSoundType sound)
    {
        // Once the audio source has stopped, the remembered sound is forgotten, so the same sound
        // may start again.
        if (!audio.isPlaying)
        {
            currentSound = MenuSoundType.none;
        }

        if (currentSound == sound)
        {
            return;
        }

        // A hover sound never cuts off a click sound that is still playing.
        if (currentSound == MenuSoundType.clicked && sound == MenuSoundType.over)
        {
            return;
        }

        currentSound = sound;

        SFX sfx = null;

        // Sound types without a case here leave sfx null, so nothing is played, though
        // currentSound still records the request.
        switch (sound)
        {
            case MenuSoundType.clicked: sfx = sfxButtonClick; break;
            case MenuSoundType.over: sfx = sfxButtonOver; break;
        }

        if (sfx != null)
        {
            Audio.PlaySFX(audio, sfx);
        }
    }
    #endregion

    /// <summary>
    /// Serializable lets Unity store and show these fields; they are integer positions and sizes
    /// with defaults in the initializers, and playerButtonY starts at 0.
    /// </summary>
    [Serializable]
    public class PostcardCoords
    {
        public int textX = 70;
        public int textY = 40;
        public int textW = 400;
        public int textH = 360;
        public int linesX = 580;
        public int line1Y = 225;
        public int line2Y = 300;
        public int playerButtonX = 780;
        public int playerButtonY;
        public int senderX = 70;
        public int senderY = 420;
    }
}
