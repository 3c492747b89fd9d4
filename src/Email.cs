using System.Collections.Generic;

/// <summary>
/// A message that arrives on a given day; Add queues it in the inbox, which the online service keeps
/// for each user.
/// </summary>
public class Email
{
	public static List<Email> emails { get { return Database.GetEmails(); } }

	public EmailType type;
	public string text;
	public int day;

	public Email(EmailType _type, string _text, int _day) {
		type = _type;
		text = _text;
		day = _day;
	}

	public static void Add(Email email) {
		Database.AddEmail(email);
	}
}
