using UnityEngine;
using System;



public partial class Menu : MonoBehaviour
{
    #region UI Layout Helper Functions

    string LayoutTextField(string text, int max_length, UISize size, params GUILayoutOption[] options)
    {
        // In the shadow pass the field is drawn fully transparent, so it casts no shadow but still
        // takes the same layout space as in the visible pass.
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

        // Reset so later controls are not drawn in the shadow colour.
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

    /// <summary>
    /// with_shadow gives a black silhouette in the shadow pass; otherwise the picture is invisible
    /// there.
    /// </summary>
    void LayoutTexture(Texture tex, bool with_shadow, params GUILayoutOption[] options)
    {
        if (shadowPass > 0)
        {
            GUI.color = with_shadow ? Color.black : new Color(0.0f, 0.0f, 0.0f, 0.0f);
        }

        GUILayout.Label(tex, options);
        GUI.color = Color.white;
    }

    bool LayoutImageButton(Texture tex, params GUILayoutOption[] options)
    {
        // The shadow pass only draws a black copy. Any press is ignored and no sound plays, so a
        // click is acted on once, in the visible pass.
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
            // The click sound plays only when the toggle turns on, not when it turns off.
            CheckButtonSounds(text, newval && !val);
            return newval;
        }
    }

    /// <summary>
    /// Each part shows only when its text is not empty; the link opens onlineMessageUrl.
    /// </summary>
    void LayoutOnlineMessage(UISize size, UIStyle style)
    {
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
    #endregion

    #region Misc Functions

    string GetQualityString(int level)
    {
        switch (level)
        {
            case 0: return Text.Get("MENUOPTIONS_QUALITY_FAST");
            case 1: return Text.Get("MENUOPTIONS_QUALITY_GOOD");
            case 2: return Text.Get("MENUOPTIONS_QUALITY_EPIC");
        }

        // Levels outside 0 to 2 show "???".
        return "???";
    }

    public void MenuSound(MenuSoundType sound)
    {
        // Once playback ends the last sound is forgotten, so the same sound can play again.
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
