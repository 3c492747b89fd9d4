using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the enemies and the player do (weapons and damage, job 12; structures, job 13; ragdolls and
/// effects, job 14; the run upgrades that change them), in the seeded world of a running game.
/// </summary>
public class CombatTests
{
	static Container Home { get { return Container.GetStartContainer(); } }

	static void Click(int button)
	{
		Engine.HoldKey("mouse " + button);
		Engine.Frame();
		Engine.ReleaseKey("mouse " + button);
		Engine.Frame();
	}

	/// <summary>
	/// W125's first container: a flamethrower at tile 3, and the spawners of a small mutant (tile 6)
	/// and a normal one (tile 11), whose mutants wait while the player is at home.
	/// </summary>
	[Fact]
	public void MutantsRunAtThePlayerInTheirContainerAndStrike_FlamesBurnThem_TheBattleLayerStarts()
	{
		Player p = Game.Start(Platform.login, GameMode.arcade, "W125");
		Game.PullLever(60 * 12);
		Container c = Container.containers.Find(o => o.docked);
		Enemy[] mutants = c.content.GetComponentsInChildren<Enemy>();
		Assert.Equal(new[] { "mutant_normal", "mutant_small" }, mutants.Select(e => e.name).OrderBy(n => n));
		Spawner[] spawners = c.content.GetComponentsInChildren<Spawner>();
		Assert.All(mutants, e => Assert.Contains(spawners, s => Mathf.Abs((e.transform.position - s.transform.position).magnitude - 0.2f) < 0.001f));
		Assert.Contains(Engine.sounds, s => s.StartsWith("oneshot mutant_idle @mutant_small"));
		Assert.False(Global.music.audioSourceBattle0.isPlaying);
		Game.Enter(c);
		Engine.Frames(30);
		Assert.All(mutants, e => Assert.True(e.isGoingToPlayer));
		Assert.True(Global.music.audioSourceBattle0.isPlaying);
		Engine.Frames(150);
		Assert.Contains(Engine.sounds, s => s.StartsWith("oneshot mutant_step @mutant_normal"));
		Assert.Contains(Engine.sounds, s => s.StartsWith("oneshot mutant_enraged"));
		Assert.All(mutants, e => Assert.InRange(e.GetComponent<Life>().hp, 80f, 99f));
		Assert.True(p.life.hp < 100f && p.life.hp % 10f == 0f);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// W1003's first container: bullets at tile 1 where the player comes in, a small mutant's
	/// spawner at 2 and a sixshooter cabinet at 4.
	/// </summary>
	[Fact]
	public void ShotsHitAllTheyCrossButTheShooter_AKilledMutantLeavesItsRagdollKicked_GunsSwitchAndReloadInTime()
	{
		Player p = Game.Start(Platform.login, GameMode.arcade, "W1003");
		Container c = Game.PullLeverAndEnter();
		Engine.Frames(60);
		Life mutant = c.content.GetComponentsInChildren<Enemy>().First(e => e.name == "mutant_small").GetComponent<Life>();
		Vector3 at = mutant.transform.position;
		Game.AimAt(at);
		Click(0);
		Engine.Frames(10);
		Assert.Equal(90f, mutant.hp);
		Assert.Contains(c.content.GetComponentsInChildren<Structure>(), s => s.GetComponent<Life>().hp == 90f);
		Assert.Equal(0f, p.life.hp % 10f);
		for (int i = 0; i < 30 && mutant != null; i++) { at = mutant.transform.position; Click(0); }
		Assert.True(mutant == null);
		Ragdoll r = Object.FindObjectOfType<Ragdoll>();
		Assert.Equal(at, r.transform.position);
		Engine.Frames(2);
		Assert.True(Utils.FindRecursive(r.transform, "Bip01 Pelvis").rigidbody.velocity.z < 0f);
		Engine.Frames(200);
		Assert.True(r == null);

		Game.WalkTo(c, 4);
		Game.Use();
		Gun six = p.GetCurrentWeapon();
		Assert.Equal(ResourceObject.weapon_sixshooter, six.resourceType);
		Click(0);
		Assert.Equal(5, six.ammoInClip);
		Engine.PressKey("q");
		Engine.Frames(2);
		Assert.Equal(ResourceObject.weapon_blaster, p.GetCurrentWeapon().resourceType);
		Engine.PressKey("q");
		Engine.Frames(2);
		Engine.PressKey("r");
		Engine.Frames(50);
		Assert.Equal(5, six.ammoInClip);
		Engine.Frames(20);
		Assert.Equal(6, six.ammoInClip);
		Assert.Equal(19, p.AskAmmo(AmmoType.bullet));
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Sticks a mine where the aim meets the floor at tile x of c, far from the player, and sets it
	/// off with the cursor.
	/// </summary>
	static void Mine(Container c, float x)
	{
		Game.AimAt(c.transform.TransformPoint(new Vector3(x * c.tileWidth, c.tileHeight, 0f)));
		Click(0);
		Clickable mine = Gun.stickies.Last();
		Game.AimAt(mine.transform.position);
		Assert.Same(mine, Global.player.clickableUnderCursor);
		Click(0);
		Assert.True(mine == null);
	}

	/// <summary>
	/// W607's first container: an exploding crate at tile 1, a corpse at 2, a crate of caps at 4,
	/// the upgrades console at 5, mines at 6 and their cabinet at 7.
	/// </summary>
	[Fact]
	public void AMineSticksWhereItIsShotAndTheCursorSetsItOff_StrongChargesDoubleItsBlast()
	{
		Player p = Game.Start(Platform.login, GameMode.arcade, "W607");
		Container c = Game.PullLeverAndEnter();
		Game.WalkTo(c, 6);
		Game.WalkTo(c, 7);
		Game.Use();
		Assert.Equal(ResourceObject.weapon_mines, p.GetCurrentWeapon().resourceType);
		Assert.Equal(3, p.AskAmmo(AmmoType.mine));
		Life caps = c.content.transform.Find("box_with_caps").GetComponent<Life>();
		Mine(c, 4);
		Assert.Equal(40f, caps.hp);
		Assert.Equal(2, p.AskAmmo(AmmoType.mine));

		Game.WalkTo(c, 2);
		Game.Use();
		Game.WalkTo(c, 3.3f);
		Game.AimAt(caps.transform.position);
		Click(1);
		Click(1);
		Assert.True(caps == null);
		Game.WalkTo(c, 5);
		Assert.Equal(10, p.caps);
		Game.Use();
		Engine.Click("Strong charges");
		Engine.Frame();
		Engine.Click(Text.Get("GENERIC_BACK"));
		Engine.Frames(2);
		Assert.Equal(4, p.caps);
		GameObject crate = c.content.transform.Find("box_exploding").gameObject;
		Mine(c, 1);
		Assert.True(crate == null);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// In W607's first container a normal mutant comes from tile 3; a snack lies at tile 8.
	/// </summary>
	[Fact]
	public void ThePlayerStepsAndJumps_ASnackIsDrunkAndItsCanThrownAtTheAim()
	{
		Player p = Game.Start(Platform.login, GameMode.arcade, "W607");
		Game.PullLever(60 * 12);
		Container c = Game.Enter(Container.containers.Find(o => o.docked));
		Assert.Contains(Engine.sounds, s => s.StartsWith("oneshot step @Player"));
		float floor = p.transform.position.y, top = floor;
		Engine.PressKey("space");
		for (int i = 0; i < 60; i++) { Engine.Frame(); top = Mathf.Max(top, p.transform.position.y); }
		Assert.Equal(1.2f, top - floor, 1);
		Assert.Equal(floor, p.transform.position.y);
		Game.WalkTo(c, 7.5f);
		Engine.Frames(30);
		Life mutant = c.content.GetComponentsInChildren<Life>().OrderBy(l => (l.transform.position - p.transform.position).magnitude).First(l => l.GetComponent<Enemy>());
		float hp = p.life.hp, mutantHp = mutant.hp;
		Game.WalkTo(c, 8);
		Game.AimAt(mutant.transform.position);
		Engine.Frames(60);
		Assert.True(p.life.hp > hp);
		Assert.Equal(mutantHp - 26f, mutant.hp);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BlocksGlowWhenHurtUntilTheyRegenerate_DrillingOpensTheFront()
	{
		Player p = Game.Start();
		Container c = p.containerObject.container;
		Structure s = c.tiles[3, 3];
		Life l = s.GetComponent<Life>();
		Game.AimAt(new Vector3(5.2f, 5.2f, 0f));
		Click(0);
		Engine.Frames(5);
		Assert.Equal(90f, l.hp);
		Material glow = s.glowMeshRenderer.material;
		Assert.Equal(Global.global0.shaderDissolve, glow.shader);
		Assert.Equal(s.glowColor, glow.color);
		Engine.Frames(330);
		Assert.Equal(100f, l.hp);
		Assert.NotEqual(Global.global0.shaderDissolve, glow.shader);

		Engine.HoldKey("mouse 1");
		Engine.Frames(130);
		Engine.ReleaseKey("mouse 1");
		Assert.True(s == null && c.tiles[3, 3] == null);
		Assert.False(c.front.GetComponent<Renderer>().enabled);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// A1820's first container: a flamethrower's flame, an unlocker's blinking clip, an exploding crate's
	/// material, a gravity switch's arrow and a pool of acid that eats the floor under it (tile 1).
	/// </summary>
	[Fact]
	public void TheFirstContainersEffectsRun_AcidEatsTheFloor()
	{
		Game.Start(Platform.login, GameMode.arcade, "A1820");
		Game.PullLever();
		Container c = Container.containers.Find(o => o.docked);
		Transform content = c.content.transform;
		Material flame = content.Find("flamethrower_right/Flame").renderer.material;
		Vector2 frame = flame.GetTextureOffset("_MainTex");
		Transform arrow = content.Find("gravityswitch/Arrow");
		float angle = arrow.localEulerAngles.y;
		Life floor = c.tiles[1, 0].GetComponent<Life>();
		Engine.Frames(30);
		Assert.NotEqual(frame, flame.GetTextureOffset("_MainTex"));
		Assert.Equal(angle + 45f, arrow.localEulerAngles.y, 1);
		Assert.True(content.Find("unlocker").animation.IsPlaying("blink"));
		Assert.StartsWith("crate", content.Find("box_exploding").renderer.material.name);
		Assert.True(floor.hp < floor.maxHp);
		Assert.Empty(Engine.errors);
	}
}
