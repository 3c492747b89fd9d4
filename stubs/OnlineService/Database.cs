using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stand-in for the game's online service, kept in memory: postcards sent and received, read
/// flags, sent counts, the parcel's cargo list and the friends list.
/// </summary>
public static class Database
{
	public static List<Postcard> sent = new List<Postcard>();
	public static Dictionary<int, List<Postcard>> received = new Dictionary<int, List<Postcard>>();
	public static Dictionary<int, int> nSentByUser = new Dictionary<int, int>();
	public static HashSet<int> readIds = new HashSet<int>();
	public static List<ObjectIntPair> cargoList = new List<ObjectIntPair>();
	public static List<string> friends = new List<string>();

	static int mNextId = 1;
	static System.Random mRandom = new System.Random();

	public static void SetCargoList(List<ObjectIntPair> list) {
		cargoList = new List<ObjectIntPair>();
		foreach (ObjectIntPair op in list) cargoList.Add(new ObjectIntPair(op.ob, op.i));
	}

	public static void PostcardRead(Postcard p) {
		p.isRead = true;
		readIds.Add(p.id);
	}

	public static void SendPostcard(Postcard p) {
		if (p.id < 0) p.id = mNextId++;
		if (p.senderId < 0) p.senderId = Global.userId;
		p.writable = false;
		sent.Add(p);
		int n;
		nSentByUser.TryGetValue(p.senderId, out n);
		nSentByUser[p.senderId] = n + 1;
		if (p.receiverType == ReceiverType.player_id) {
			if (!received.ContainsKey(p.receiverId)) received[p.receiverId] = new List<Postcard>();
			received[p.receiverId].Add(p);
		}
		Debug.Log("Database: sent " + p);
	}

	/// <summary>
	/// randomFilled gets the cards other players wrote to a character, in random order (this service
	/// keeps no special event cards, so nSpecial adds none); receivedOut the cards sent to this user,
	/// with their read flags.
	/// </summary>
	public static void GetPostcards(List<Postcard> randomFilled, int nSpecial, List<Postcard> receivedOut, out int nSent) {
		List<Postcard> others = sent.FindAll(p => p.senderId != Global.userId && p.receiverType >= ReceiverType.char_wife);
		while (others.Count > 0) {
			int k = mRandom.Next(others.Count);
			randomFilled.Add(others[k]);
			others.RemoveAt(k);
		}
		List<Postcard> mine;
		if (received.TryGetValue(Global.userId, out mine)) {
			foreach (Postcard p in mine) {
				p.isRead = readIds.Contains(p.id);
				if (!receivedOut.Contains(p)) receivedOut.Add(p);
			}
		}
		nSentByUser.TryGetValue(Global.userId, out nSent);
	}

	public static void SynchFriends(string[] ids) {
		friends = new List<string>(ids);
	}
}
