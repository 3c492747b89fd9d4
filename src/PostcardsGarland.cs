using UnityEngine;

/// <summary>
/// The garland of read postcards in the home: using it opens the cards received.
/// </summary>
public class PostcardsGarland : MonoBehaviour {
	public void OnInteractivate(Player p) {
		Postcard.OpenReceivedPostcards();
	}
}
