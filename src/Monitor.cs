using UnityEngine;

/// <summary>
/// The console monitor; its render texture is what the start container's console screen shows.
/// The last one made is monitor0.
/// </summary>
public class Monitor {
	public static Monitor monitor0;
	public RenderTexture rtScreen;

	public Monitor(RenderTexture _rtScreen) {
		rtScreen = _rtScreen;
		monitor0 = this;
	}
}
