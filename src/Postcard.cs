/*
 * Holds one postcard and, in static fields, the session's pool of prefilled cards and the count of
 * cards sent. Init loads both from Database. AddToStartContainer spawns unread received cards as
 * pickups. PickUp opens a card in the menu, marks it read and may add a garland. Send stores the
 * card and schedules follow-up emails.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Postcard {
	public int id;
	public string text;
	public ReceiverType receiverType;
	public int senderId;
	public string senderName;
	public int receiverId;
	public string receiverName;
	public string receiverEmail;
	public bool writable;
	public int picture;
	public bool isRead;

	public Postcard() {
		id = -1;
		text = string.Empty;
		receiverType = ReceiverType.none;
		senderId = -1;
		senderName = string.Empty;
		receiverId = -1;
		receiverName = string.Empty;
		receiverEmail = string.Empty;
		picture = 0;
		writable = false;
		isRead = false;
	}

	/// <summary>
	/// A card can be sent only if its text is not blank and it has a receiver type; email and
	/// player receivers also need a non-blank address or a player id of at least 1.
	/// </summary>
	public bool IsFilled() {
		if (this.text.Trim() == string.Empty)
			return false;
		if (receiverType == ReceiverType.none)
			return false;
		if (receiverType == ReceiverType.email && receiverEmail.Trim() == string.Empty)
				return false;
		if (receiverType == ReceiverType.player_id && receiverId < 1)
				return false;
		return true;
	}

	public void PickUp() {
		Show();
		isRead = true;
		Database.PostcardRead(this);

		// spawn the garland?
		int readCount = 0;
		foreach(Postcard card in Global.player.postcardsReceived) {
			if(card.isRead)
				readCount++;
		}

		if(readCount == 1) {
			SpawnGarland(Container.GetStartContainer(), false);
		}
	}

	public void Show() {
		Global.menu.postcardEditing = false;
		// A single card is shown with index -1, unlike OpenReceivedPostcards, which opens the list
		// of read cards at its last entry.
		Global.menu.postcardsIndex = -1;
		Global.mainState = MainState.backmenu;
		Global.menu.state = MenuState.postcard;
		Global.menu.postcard = this;
	}

	public void Send() {
		// In a local session nothing is stored, no reply is scheduled and the sent count does not
		// change.
		if(Global.local) {
			return;
		}

		Database.SendPostcard(this);

		int t = Global.day;

		// Replies are scheduled in days from today: wife and son after 3, bud after 2, secretary
		// after 4. Other receiver types get none.
		switch(receiverType) {
			case ReceiverType.char_wife:
				Email.Add(new Email(EmailType.postcard_re_wife, string.Empty, t+3));
				break;
			case ReceiverType.char_son:
				Email.Add(new Email(EmailType.postcard_re_son, string.Empty, t+3));
				break;
			case ReceiverType.char_bud:
				Email.Add(new Email(EmailType.postcard_re_bud, string.Empty, t+2));
				break;
			case ReceiverType.char_secretary:
				Email.Add(new Email(EmailType.postcard_re_secretary, string.Empty, t+4));
				break;
		}

		nSent++;
		// The check is for equality, so the moose hat email comes only on the tenth send. Init
		// grants the upgrade directly when ten or more were sent before.
		if(nSent == nSentNeededForMooseHat) {
			Email.Add(new Email(EmailType.moosehat, string.Empty, t));
		}
	}

	public string GetReceiverTypeText(string def) {
		string ret = def;

		switch(receiverType) {
			case ReceiverType.char_wife:
				// On another sender's read-only card, one of five alternate texts is picked from
				// the sender id; for example, id 12 gives _ALT3.
				if(writable || senderId == Global.userId)
					ret = Text.Get("MENUPOSTCARD_RTYPE_WIFE");
				else
					ret = Text.Get("MENUPOSTCARD_RTYPE_WIFE_ALT" + (senderId % 5 + 1));
				break;
			case ReceiverType.char_son:
				if(writable || senderId == Global.userId)
					ret = Text.Get("MENUPOSTCARD_RTYPE_SON");
				else
					ret = Text.Get("MENUPOSTCARD_RTYPE_SON_ALT" + (senderId % 5 + 1));
				break;
			case ReceiverType.char_bud:
				ret = Text.Get("MENUPOSTCARD_RTYPE_BUD");
				break;
			case ReceiverType.char_secretary:
				ret = Text.Get("MENUPOSTCARD_RTYPE_SECRETARY");
				break;
			case ReceiverType.player_id:
				ret = Text.Get("MENUPOSTCARD_RTYPE_PLAYER");
				break;
			case ReceiverType.email:
				ret = Text.Get("MENUPOSTCARD_RTYPE_EMAIL");
				break;
		}
		return ret;
	}

	public override string ToString() {
		string receiver = GetReceiverTypeText("???");
		switch(receiverType) {
			case ReceiverType.email:
				receiver += " " + receiverEmail;
				break;
			case ReceiverType.player_id:
				receiver += " " + receiverName + " (" + receiverId + ")";
				break;
		}
		return "Postcard id " + id + " from " + senderName + " (" + senderId + ") to " +
			receiver + " with picture " + picture + "; text: " + text;
	}

	public GameObject Spawn(Container c, float x, float y) {
		GameObject o = Resource.Spawn(c, x, y, ResourceObject.postcard_received, true, false);
		o.GetComponent<Pickup>().postcard = this;
		return o;
	}

	/// <summary>
	/// Assigned only by Init, which returns early in a local session, so GetRandomFilled relies on
	/// Init having run in a non-local one.
	/// </summary>
	private static List<Postcard> randomFilled;
	private static int nSent;

	public static void Init(List<Postcard> received) {
		if(Global.local)
			return;

		randomFilled = new List<Postcard>();
		int nSpecial = Global.xmas ? 5 : 0;
		Database.GetPostcards(randomFilled, nSpecial, received, out nSent);

		if(nSent >= nSentNeededForMooseHat) {
			Upgrades.AddMooseHatUpgrade();
		}
	}

	private static int nSentNeededForMooseHat = 10;

	public static void AddToStartContainer(Container c) {
		if(Global.player != null) {
			int i = 0;
			// The x and y slot coordinates for up to seven unread cards; the loop stops after the
			// seventh.
			int[] poss = new int[] { 2, 0, 0, 0, 4, 3, 4 };
			int[] pos2 = new int[] { 1, 1, 2, 3, 1, 0, 0 };
			int nRead = 0;
			foreach(Postcard postcard in Global.player.postcardsReceived) {
				if(postcard.isRead) {
					// Read cards are counted rather than spawned.
					nRead++;
					continue;
				}

				postcard.Spawn(c, poss[i], pos2[i]);
				i++;
				if(i > 6)
					break;
			}

			// spawn the garland if some were already read
			if(nRead > 0)
				SpawnGarland(c, true);
		}
	}

	public static Postcard GetRandomFilled() {
		// Hands out cards in order, each one only once, and returns null once the pool is empty.
		if(randomFilled.Count == 0)
			return null;
		Postcard p = randomFilled[0];
		randomFilled.RemoveAt(0);
		return p;
	}

	public static void SpawnGarland(Container c, bool seeded) {
		Resource.Spawn(c, 4, 0, ResourceObject.postcards_garland, seeded);
	}

	public static void OpenReceivedPostcards() {
		List<Postcard> p = new List<Postcard>();
		foreach(Postcard card in Global.player.postcardsReceived) {
			if(card.isRead)
				p.Add(card);
		}
		Global.menu.postcards = p;
		Global.menu.postcardsIndex = Global.menu.postcards.Count - 1;
		Global.menu.postcardEditing = false;
		Global.mainState = MainState.backmenu;
		Global.menu.state = MenuState.postcard;
	}
}
