using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Stand-in for the game's online service, kept in one plain text file between starts: postcards sent
/// and received with their read flags, each user's sent count, cargo list and emails, the highscores of
/// finished runs per world, and the friends list (from Steam at each start, not kept). The file is
/// online_service.txt beside the program, or where the environment variable ONLINE_SERVICE_FILE
/// points; it is read at the start and written after each change. One record a line, its fields
/// separated by tabs (a tab, line break or backslash in a text as \t, \n, \\):
///   card  id senderId senderName receiverType receiverId receiverName receiverEmail picture isRead text
///   cargo userId nr count nr count ...   (the cargo found; a piece never found is left out)
///   score world name score
///   email userId type day text
/// </summary>
public static class Database
{
	public static List<Postcard> sent = new List<Postcard>();
	public static List<string> friends = new List<string>();

	static Dictionary<int, List<ObjectIntPair>> cargoLists = new Dictionary<int, List<ObjectIntPair>>();
	static Dictionary<string, List<Highscore>> highscores = new Dictionary<string, List<Highscore>>();
	static Dictionary<int, List<Email>> emailLists = new Dictionary<int, List<Email>>();
	static string path;
	static int nextId = 1;
	static System.Random random = new System.Random();

	/// <summary>
	/// The cargo list of the user logged in now (Global.userId).
	/// </summary>
	public static List<ObjectIntPair> cargoList {
		get {
			List<ObjectIntPair> list;
			return cargoLists.TryGetValue(Global.userId, out list) ? list : new List<ObjectIntPair>();
		}
	}

	public static void SetCargoList(List<ObjectIntPair> list) {
		List<ObjectIntPair> copy = new List<ObjectIntPair>();
		foreach (ObjectIntPair op in list) copy.Add(new ObjectIntPair(op.ob, op.i));
		cargoLists[Global.userId] = copy;
		Save();
	}

	/// <summary>
	/// The inbox of the user logged in now (Global.userId).
	/// </summary>
	public static List<Email> GetEmails() {
		List<Email> list;
		if (!emailLists.TryGetValue(Global.userId, out list)) emailLists[Global.userId] = list = new List<Email>();
		return list;
	}

	public static void AddEmail(Email e) {
		GetEmails().Add(e);
		Save();
	}

	public static void PostcardRead(Postcard p) {
		p.isRead = true;
		Save();
	}

	/// <summary>
	/// A card to a player carries the name that player signs with, once the service has a card of
	/// theirs, else the id.
	/// </summary>
	public static void SendPostcard(Postcard p) {
		if (p.id < 0) p.id = nextId++;
		if (p.senderId < 0) p.senderId = Global.userId;
		p.writable = false;
		if (p.receiverType == ReceiverType.player_id) {
			p.receiverName = p.receiverId.ToString();
			foreach (Postcard q in sent) {
				if (q.senderId == p.receiverId && q.senderName != string.Empty) p.receiverName = q.senderName;
			}
		}
		sent.Add(p);
		Save();
		Debug.Log("Database: sent " + p);
	}

	/// <summary>
	/// randomFilled gets the cards other players wrote to a character, in random order (this service
	/// keeps no special event cards, so nSpecial adds none); receivedOut the cards sent to this user,
	/// with their read flags; nSent counts the cards this user sent.
	/// </summary>
	public static void GetPostcards(List<Postcard> randomFilled, int nSpecial, List<Postcard> receivedOut, out int nSent) {
		List<Postcard> others = new List<Postcard>();
		nSent = 0;
		foreach (Postcard p in sent) {
			if (p.senderId != Global.userId && p.receiverType >= ReceiverType.char_wife) others.Add(p);
			if (p.receiverType == ReceiverType.player_id && p.receiverId == Global.userId && !receivedOut.Contains(p)) receivedOut.Add(p);
			if (p.senderId == Global.userId) nSent++;
		}
		while (others.Count > 0) {
			int k = random.Next(others.Count);
			randomFilled.Add(others[k]);
			others.RemoveAt(k);
		}
	}

	/// <summary>
	/// The world's highscores, best first, each with its place.
	/// </summary>
	public static List<Highscore> GetHighscores(string world) {
		List<Highscore> list = new List<Highscore>();
		if (highscores.ContainsKey(world)) list.AddRange(highscores[world]);
		for (int i = 0; i < list.Count; i++) list[i].pos = i + 1;
		return list;
	}

	/// <summary>
	/// A finished run's score goes into its world's table below the ones at least as high.
	/// </summary>
	public static void AddHighscore(string world, string name, int score) {
		if (!highscores.ContainsKey(world)) highscores[world] = new List<Highscore>();
		List<Highscore> list = highscores[world];
		Highscore h = new Highscore();
		h.name = name;
		h.score = score;
		int i = 0;
		while (i < list.Count && list[i].score >= score) i++;
		list.Insert(i, h);
		Save();
	}

	public static void SynchFriends(string[] ids) {
		friends = new List<string>(ids);
	}

	/// <summary>
	/// Reads the file at the program's start; a missing file is an empty service.
	/// </summary>
	public static void Load() {
		path = Environment.GetEnvironmentVariable("ONLINE_SERVICE_FILE");
		if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "online_service.txt");
		sent = new List<Postcard>();
		cargoLists = new Dictionary<int, List<ObjectIntPair>>();
		highscores = new Dictionary<string, List<Highscore>>();
		emailLists = new Dictionary<int, List<Email>>();
		if (!File.Exists(path)) return;
		foreach (string line in File.ReadAllLines(path)) {
			string[] f = line.Split('\t');
			for (int i = 0; i < f.Length; i++) f[i] = Unescape(f[i]);
			if (f[0] == "card") {
				Postcard p = new Postcard();
				p.id = int.Parse(f[1]);
				p.senderId = int.Parse(f[2]);
				p.senderName = f[3];
				p.receiverType = (ReceiverType)Enum.Parse(typeof(ReceiverType), f[4]);
				p.receiverId = int.Parse(f[5]);
				p.receiverName = f[6];
				p.receiverEmail = f[7];
				p.picture = int.Parse(f[8]);
				p.isRead = bool.Parse(f[9]);
				p.text = f[10];
				sent.Add(p);
				nextId = Math.Max(nextId, p.id + 1);
			} else if (f[0] == "cargo") {
				List<ObjectIntPair> list = new List<ObjectIntPair>();
				for (int i = 2; i + 1 < f.Length; i += 2) list.Add(new ObjectIntPair(Collectible.list[int.Parse(f[i])], int.Parse(f[i + 1])));
				cargoLists[int.Parse(f[1])] = list;
			} else if (f[0] == "score") {
				Highscore h = new Highscore();
				h.name = f[2];
				h.score = int.Parse(f[3]);
				if (!highscores.ContainsKey(f[1])) highscores[f[1]] = new List<Highscore>();
				highscores[f[1]].Add(h);
			} else if (f[0] == "email") {
				int user = int.Parse(f[1]);
				if (!emailLists.ContainsKey(user)) emailLists[user] = new List<Email>();
				emailLists[user].Add(new Email((EmailType)Enum.Parse(typeof(EmailType), f[2]), f[4], int.Parse(f[3])));
			}
		}
	}

	static void Save() {
		StringBuilder s = new StringBuilder();
		foreach (Postcard p in sent) {
			object[] f = { "card", p.id, p.senderId, p.senderName, p.receiverType, p.receiverId, p.receiverName, p.receiverEmail, p.picture, p.isRead, p.text };
			s.Append(Line(f));
		}
		foreach (KeyValuePair<int, List<ObjectIntPair>> kv in cargoLists) {
			List<object> f = new List<object>();
			f.Add("cargo");
			f.Add(kv.Key);
			foreach (ObjectIntPair op in kv.Value) {
				if (op.i < 0) continue;
				f.Add((op.ob as Collectible).nr);
				f.Add(op.i);
			}
			s.Append(Line(f.ToArray()));
		}
		foreach (KeyValuePair<string, List<Highscore>> kv in highscores) {
			foreach (Highscore h in kv.Value) s.Append(Line(new object[] { "score", kv.Key, h.name, h.score }));
		}
		foreach (KeyValuePair<int, List<Email>> kv in emailLists) {
			foreach (Email e in kv.Value) s.Append(Line(new object[] { "email", kv.Key, e.type, e.day, e.text }));
		}
		File.WriteAllText(path, s.ToString());
	}

	static string Line(object[] fields) {
		string[] f = new string[fields.Length];
		for (int i = 0; i < f.Length; i++) f[i] = fields[i].ToString().Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		return string.Join("\t", f) + "\n";
	}

	static string Unescape(string s) {
		StringBuilder b = new StringBuilder();
		for (int i = 0; i < s.Length; i++) {
			if (s[i] == '\\' && i + 1 < s.Length) {
				i++;
				b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]);
			} else {
				b.Append(s[i]);
			}
		}
		return b.ToString();
	}
}
