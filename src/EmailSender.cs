/*
 * Email sender kinds numbered 0 to 12, with none at zero for no sender.
 */
using UnityEngine;

public enum EmailSender {
	none = 0,
	boss = 1,
	wife = 2,
	highscores = 3,
	promotion = 4,
	secretary = 5,
	recruit = 6,
	engineer = 7,
	promotion_broken = 8,
	supply = 9,
	seriousbrew = 10,
	spam = 11,
	tolik = 12
}
