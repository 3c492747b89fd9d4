/*
 * Turns animation event callbacks into named messages sent to this object and its parents; a
 * message with no receiver is not an error.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {
	public void FootStep() { Send("AnimEvent_FootStep"); }
	public void Damage() { Send("AnimEvent_Damage"); }
	public void Drink() { Send("AnimEvent_Drink"); }
	public void Throw() { Send("AnimEvent_Throw"); }
	public void Done() { Send("AnimEvent_Done"); }
	public void StartGame() { Send("AnimEvent_StartGame"); }
	
	void Send(string str) {
		SendMessageUpwards(str, SendMessageOptions.DontRequireReceiver);
	}
}
