/*
 * Menu screens with values grouped in bands: front-end screens below 200, console screens from
 * 200, result screens from 300, shop, drawings and postcard from 340, and failures from 400. Login
 * variants are packed at 90 to 96.
 */
using UnityEngine;

public enum MenuState {

	none				= 0,
	main				= 10,
	worlds				= 20,
	backMenu			= 40,
	options				= 60,
	controls			= 80,
	login				= 90,
	login_steam			= 91,
	login_steam_fail	= 92,
	login_uid			= 93,
	account_add			= 95,
	login_uid_edit		= 96,
	credits				= 110,

	console_cargo				= 200,
	console_weapons				= 210,
	console_glossary			= 220,
	console_upgrades			= 230,
	console_maintenance			= 240,
	console_navigator			= 250,
	console_unlock_select		= 260,
	console_unlock_view			= 265,
	console_email				= 270,

	result_highscore			= 300,
	result_newcargo				= 310,
	result_progress				= 320,
	result_rewards				= 330,

	shop				= 340,
	drawings			= 350,
	postcard			= 360,

	connection_lost		= 400,
	steam_failure		= 410
}
