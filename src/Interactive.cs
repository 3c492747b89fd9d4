using UnityEngine;

/// <summary>
/// Something the player can use. message is the HUD's context text (a text code until Start),
/// action the message the use key sends with the player. It registers with the container of its
/// nearest ContainerObject. A doomed one goes after the player's touch or use.
/// </summary>
public class Interactive : MonoBehaviour {
	public bool disabled;
	public bool doomed;
	public string message = string.Empty;
	public string action = "OnInteractivate";
	[HideInInspector]
	public Container container;

	void Start() {
		if (message != string.Empty) message = Text.Get(message);
		for (Transform t = transform; t != null && container == null; t = t.parent) {
			ContainerObject co = t.GetComponent<ContainerObject>();
			if (co != null && co.container != null) co.container.AddInteractive(this);
		}
	}

	void OnDestroy() {
		if (container != null) container.RemoveInteractive(this);
	}

	public static void SetActive(Interactive io, bool active) {
		if (io != null) io.disabled = !active;
	}
}
