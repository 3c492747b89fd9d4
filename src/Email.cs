using System.Collections.Generic;

/// <summary>
/// A message that arrives on a given day; Add queues it in the inbox.
/// </summary>
public class Email
{
	public static List<Email> emails = new List<Email>();

	public EmailType type;
	public string text;
	public int day;

	public Email(EmailType _type, string _text, int _day) {
		type = _type;
		text = _text;
		day = _day;
	}

	public static void Add(Email email) {
		emails.Add(email);
	}
}
