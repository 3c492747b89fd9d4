/// <summary>
/// Declares the game's shared enumerations: sector path moves, screens, fill patterns, tile parts,
/// sector filters, plans, settings, UI styles, upgrades, pickups, mail receivers, spawnable
/// resource objects, sector waves, tutorial steps, login platforms, Steam stats and sprite playback
/// modes. It holds no logic; every member is a plain integer constant. Most enums give explicit
/// values with gaps, grouping related members by tens, so new members can slot in without
/// renumbering neighbours. Many start with a zero-valued none member, which is what a
/// default-initialized field of that enum holds.
/// </summary>
public enum PathType
{
    none,
	/// <summary>
	/// Each left/right pair takes consecutive tens, left first, e.g. jumpleft 60 and jumpright 70.
	/// </summary>
	fall = 10,
	left = 20,
	right = 30,
	fallleft = 40,
	fallright = 50,
	jumpleft = 60,
	jumpright = 70,
	jumpupleft = 80,
	jumpupright = 90,
	jumpupfarleft = 100,
	jumpupfarright = 110,
	jumpdownfarleft = 120,
	jumpdownfarright = 130,
	jumpoverleft = 140,
	jumpoverright = 150,
}
public enum ScreenType
{
    none,
	/// <summary>
	/// ScreenType has no explicit values, so members number 0 to 9 by position and reordering them
	/// changes their integers.
	/// </summary>
	bsod,
	off,
	getcargo,
	topscore,
	cargolist,
	sector,
	movie,
	email,
	testscreen,
}
public enum PatternType
{ 
	none,
	hor_lines = 10,
	open_zigzags = 20,
	closed_zigzags_right = 30,
	closed_zigzags_left = 40,
	dotted_lines = 50,
	open_blocks = 60,
	open_blocks_platforms = 70,
	fill_raster = 80,
}

public enum TilePart
{
	none,
	floor = 10,
	wall = 20,
	floor_hull = 30,
	/// <summary>
	/// Hard hull variants sit five above their base parts (30 to 35, 40 to 45), while floor_hard
	/// and wall_hard get their own tens.
	/// </summary>
	floor_hull_hard = 35,
	wall_hull = 40,
	wall_hull_hard = 45,
	floor_hard = 50,
	wall_hard = 60,
	filled = 70,
	deco = 80,
	floor_grate = 90
}
public enum SectorFilter
{
    none,
	/// <summary>
	/// Value 1 is unused; the unlockable filters run consecutively from 10 to 15.
	/// </summary>
	unlocked = 2,
    unlockable_popular = 10,
    unlockable_free = 11,
    unlockable_sparse = 12,
    unlockable_random = 13,
    unlockable_player = 14,
    unlockable_friends = 15,
}
public enum PlanType
{
	none,
    home = 10,
	test_weapons = 20,
	test_enemies = 21,
	test_interactives = 22,
	test_spawners = 23,
	test_cur = 24
}

public enum Setting
{
    /// <summary>
    /// Setting values are implicit, 0 to 7 in listed order, so inserting a member shifts every
    /// later value.
    /// </summary>
    volume_music,
    volume_sound,
    silent_space,
    crosshair_info,
    quality,
    gamma,
    vsync,
    no_cursing,
}
public enum UIStyle
{
    normal,
    error,
    header,
    highlight,
    disabled,
    back,
    /// <summary>
    /// max takes the next implicit value, 6, which equals the number of styles before it;
    /// UISize.max likewise comes out as 3.
    /// </summary>
    max
}
public enum UISize
{
    medium,
    small,
    large,
    max,
}

public enum UpgradeCategory
{
    none,
    suit = 5,
    boots = 10,
    tool = 20,
    nailgun = 25,
    rotator = 30,
    hailgun = 40,
    sticky = 50,
    supplies = 60,
	
}
public enum UpgradeState
{
	/// <summary>
	/// available is 0, so a default-initialized UpgradeState reads as available.
	/// </summary>
	available=0,
	unavailable=10,
	installed=20,
	full=30,
}
public enum UpgradeEffect
{
    none,
    oxygen_duration=10,
    drill_speed=20,
    run_speed =30,
    reload_speed =40,
    rotator_clip=50,
    hailgun_clip=60,
    health = 70,
    melee = 80,
    jump=90,
	grenade_protection=100,
	sticky_max=110,
    hailgun_damage=120,
    rotator_damage=130,
    sticky_strength=140,
	/// <summary>
	/// lunch and snack share the 150 decade, one apart.
	/// </summary>
	lunch=150,
	snack=151,
	ammo_shells=160,
    ammo_nails=165,
    ammo_bullets=170,
    ammo_stickies=180,
    rotator_laser = 190,
    nailgun_autofire = 200,
    weapon_nailgun=210,
    weapon_hailgun=220,
    weapon_sixshooter=230,
    weapon_mines=240,
    hat_moose = 300,
}

public enum UpgradeEffectMeta
{
	none,
    money0 = 10,
    money1 = 11,
    money2 = 12,
    ammo0 = 20,
    ammo1 = 21,
    journey=30,
    upgrade_menu = 40,
    maintenance_menu=45,
    weapon=50,
    upgrade_drill_speed = 61,
    upgrade_grenade_protection = 62,
    upgrade_rotator_laser = 63,
    upgrade_melee = 64,
    upgrade_health = 65,
    scanners = 70,
    hyperdrive = 90,
}

public enum PickupType
{
	/// <summary>
	/// collectible is implicitly 0 and is the default PickupType.
	/// </summary>
	collectible,
    ammo_bullets = 10,
    ammo_nails = 15,
	ammo_shells = 20,
	ammo_stickies = 30,
    health = 40,
    health_full = 50,
	credits = 60,
	sector_pass=70,
	mail=80,
	postcard=90,
}
public enum ReceiverType
{
	none,
	email = 1,
	player_id = 2,
	char_wife = 10,
	char_son = 11,
	char_secretary = 12,
	char_bud = 13,
}
public enum ResourceObject
{
	none,
	spawner_mutant_small = 10,
	spawner_mutant_fast = 11,
	spawner_mutant_normal = 20,
	spawner_mutant_improved = 21,
	spawner_mutant_explosive = 22,
	spawner_mutant_big = 30,
	spawner_mutant_tank = 31,
	cargo_random = 40,
	/// <summary>
	/// The random spawner variants run consecutively from 50 to 56, while the fixed spawners above
	/// are spread over 10 to 31.
	/// </summary>
	spawner_mutant_small_rnd = 50,
	spawner_mutant_fast_rnd = 51,
	spawner_mutant_normal_rnd = 52,
	spawner_mutant_improved_rnd = 53,
	spawner_mutant_explosive_rnd = 54,
	spawner_mutant_big_rnd = 55,
	spawner_mutant_tank_rnd = 56,
	ammo_bullets = 60,
	ammo_nails = 65,
	ammo_shells = 70,
	ammo_mines = 80,
	ammo_random = 85,
	console_main = 90,
    console_navigator = 91,
    console_upgrades = 92,
    console_maintenance = 93,
    spawn_trigger = 100,
	cargo_stored = 110,
	snack = 120,
	lunch = 130,
	mutant_small = 140,
	mutant_fast = 141,
	mutant_normal = 150,
	mutant_improved = 151,
	mutant_explosive = 152,
	mutant_big = 160,
	mutant_tank = 161,
	box_empty = 170,
	box_empties = 175,
	box_with_bullets = 180,
	box_with_nails = 185,
	box_with_shells = 190,
	box_with_mines = 200,
	box_with_cargo = 210,
	box_with_postcard = 214,
	box_with_caps = 215,
	box_with_lunch = 220,
	box_with_snack = 230,
	box_with_mutant_small = 240,
	spawner_shells = 250,
	spawner_bullets = 260,
	spawner_nails = 265,
	spawner_mines = 270,
	spawner_ammo_random = 275,
	spawner_box_mines = 280,
	spawner_box_empty = 285,
	warning_light = 290,
	box_exploding = 300,
	selfdestruct = 320,
	weapon_random = 330,
	weapon_blaster = 340,
	weapon_nailgun = 345,
	weapon_sixshooter = 350,
	weapon_hailgun = 360,
	weapon_mines = 370,
    flamethrower_right = 380,
    flamethrower_left = 381,
    flamethrower_down = 382,
	unlocker = 390,
	door = 400,
    treasure = 410,
	area_trigger = 420,
	toilet = 430,
	tutorial_arrow = 440,
	coffee_machine = 450,
	magnet_lever = 460,
	corpse = 500,
	sector_pass = 510,
    space_drone = 520,
	cap = 530,
	gravityswitch = 540,
	acid = 550,
	parcel = 560,
	mail = 561,
	drawings = 562,
	postcard_empty = 570,
	postcard_filled_rnd = 571,
	postcard_received = 572,
	postcards_garland = 575,

	/// <summary>
	/// max is 580, above every other member, the highest of which is 575.
	/// </summary>
	max=580,
}

public enum SectorWaveType
{
    pyramid1 = 0,
    large1 = 1,
    crusher1 = 2,
    inout1 = 3,
    cells1 = 4,
    fall1 = 5,
    large2 = 6,
    inout2 = 7,
    belly1 = 8,
    flames1 = 9,
    /// <summary>
    /// max is 10, one past the last wave at 9; sector1 at 100 lies outside that 0 to 9 range.
    /// </summary>
    max=10,
    sector1=100,

}
public enum TutorialState
{
	/// <summary>
	/// Values increase in listed order with gaps, e.g. enable_magnet1 at 45 between shooting_range
	/// 40 and add_container1 50.
	/// </summary>
	none = 0,
	start_zoom = 10,
	bedroom = 20,
    bedroom_open_door=25,
	home_tour = 30,
	shooting_range = 40,
    enable_magnet1=45,
	add_container1=50,
    unravel_container1_soon = 60,
	unravel_container1 = 70,
	home_inbetween = 80,
    enable_magnet2 = 85,
	add_container2=90,
	add_container3=110,
	container3 = 120,
	unravel_container3_soon=125,
	unravel_container3=130,
	home_end = 140,
	done = 150,
	done_end=160
}
public enum Platform
{
    login,
    steam,
    uid
}

public enum SteamStat
{
    none,
    fyou,
    corpses_looted,
    killed,
}

public enum SpritePlayType
{
    looping,
    clamp,
    once,
    looping_random,

}

public enum TweakMode34
{
    Basic,
    Complex,
}
