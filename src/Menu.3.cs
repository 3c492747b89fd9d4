using UnityEngine;

public partial class Menu : MonoBehaviour
{
	/// <summary>
	/// The options screen, from the main menu and the back menu; each choice takes effect at once.
	/// </summary>
	void WindowOptions ()
	{
		LayoutLabel (Text.Get ("MENUOPTIONS_TITLE"), UISize.large, UIStyle.header);
		GUILayout.BeginHorizontal ();
		LayoutLabel (Text.Get ("MENUOPTIONS_QUALITY"), UISize.medium);
		for (int i = 0; i < 3; i++) {
			if (LayoutToggle (QualitySettings.GetQualityLevel () == i, GetQualityString (i)) && QualitySettings.GetQualityLevel () != i) {
				QualitySettings.SetQualityLevel (i);
				// The camera's effects are allowed by the quality, so they are set again.
				Global.cam.bloomOn = Global.cam.bloomOn;
				Global.cam.vignettingOn = Global.cam.vignettingOn;
			}
		}
		GUILayout.EndHorizontal ();
		// A volume steps down a quarter with each click, from silence back to full.
		if (LayoutButton (Text.Get ("MENUOPTIONS_MUSIC", Mathf.RoundToInt (Global.optionsVolumeMusic * 100f).ToString ()), UISize.medium)) {
			Global.optionsVolumeMusic = Global.optionsVolumeMusic > 0f ? Global.optionsVolumeMusic - 0.25f : 1f;
			Music.UpdateVolume ();
		}
		if (LayoutButton (Text.Get ("MENUOPTIONS_SOUND", Mathf.RoundToInt (Global.optionsVolumeSound * 100f).ToString ()), UISize.medium)) {
			Global.optionsVolumeSound = Global.optionsVolumeSound > 0f ? Global.optionsVolumeSound - 0.25f : 1f;
		}
		if (LayoutToggle (Global.optionsSilentSpace, Text.Get ("MENUOPTIONS_SILENT_SPACE")) != Global.optionsSilentSpace) {
			Global.optionsSilentSpace = !Global.optionsSilentSpace;
			if (Global.mainState == MainState.backmenu) {
				Audio.SetEnv (Global.player.containerObject.container);
			}
		}
		GUILayout.BeginHorizontal ();
		LayoutLabel (Text.Get ("MENUOPTIONS_CROSSHAIR"), UISize.medium);
		for (int i = 0; i < 3; i++) {
			if (LayoutToggle (Global.optionsCrosshairInfo == i, Text.Get ("MENUOPTIONS_CROSSHAIR_" + i))) {
				Global.optionsCrosshairInfo = i;
			}
		}
		GUILayout.EndHorizontal ();
		// Gamma steps up by a half, from 2 back to none.
		float gamma = Global.cam.effectGamma.gammaCorrection;
		if (LayoutButton (Text.Get ("MENUOPTIONS_GAMMA", gamma.ToString ("0.0", System.Globalization.CultureInfo.InvariantCulture)), UISize.medium)) {
			Global.cam.SetGamma (gamma < 2f ? gamma + 0.5f : 0f);
		}
		bool keys = LayoutToggle (Controls.aimType == AimType.cursor_keys, Text.Get ("MENUOPTIONS_AIM_KEYS"));
		Controls.aimType = keys ? AimType.cursor_keys : AimType.mouse;
		if (LayoutButton (Text.Get ("GENERIC_BACK"), UISize.medium, UIStyle.back)) {
			Back ();
		}
	}
}
