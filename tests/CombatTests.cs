using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Weapons and damage (job 12), structures (job 13), ragdolls and effects (job 14), in a started game.
/// </summary>
public class CombatTests
{
	/// <summary>
	/// Moves the mouse until the HUD's aim target sits on w.
	/// </summary>
	static void AimAt(Vector3 w)
	{
		Vector3 m = w;
		for (int i = 0; i < 20; i++)
		{
			Vector3 s = Global.camera.WorldToScreenPoint(m);
			Engine.MoveMouse(s.x, s.y);
			Engine.Frame();
			m += w - Global.hud.aimTarget;
		}
	}

	static void Click(int button)
	{
		Engine.HoldMouse(button);
		Engine.Frame();
		Engine.ReleaseMouse(button);
		Engine.Frame();
	}

	static void Key(string key)
	{
		Engine.PressKey(key);
		Engine.Frame();
	}

	/// <summary>
	/// A thing with a body and a life, as a level holds it.
	/// </summary>
	static Life Body(string name, LC layer, Vector3 pos)
	{
		GameObject g = new GameObject(name);
		g.layer = (int)layer;
		g.transform.position = pos;
		g.AddComponent<BoxCollider>();
		return g.AddComponent<Life>();
	}

	static Player StartWithBody()
	{
		Player p = Game.Start();
		p.transform.position = new Vector3(9f, 3f, 0f);
		return p;
	}

	[Fact]
	public void ShotsHitAllTheyCrossButTheShooter_GunsSwitchAndReload_KeysAim()
	{
		Player p = StartWithBody();
		Structure floor = p.containerObject.container.tiles[6, 0];
		Life enemy = Body("Enemy", LC.enemy, new Vector3(9.2f, -1f, 0f));
		AimAt(enemy.transform.position);
		Click(0);
		Engine.Frames(20);
		Assert.Equal(90f, enemy.hp);
		Assert.Equal(90f, floor.GetComponent<Life>().hp);
		Assert.Equal(100f, p.life.hp);

		p.weaponsAvailable[1] = new Gun(ResourceObject.weapon_sixshooter);
		p.AddAmmo(AmmoType.bullet, 10);
		Key("q");
		Gun six = p.GetCurrentWeapon();
		Assert.Equal(ResourceObject.weapon_sixshooter, six.resourceType);
		Controls.aimType = AimType.cursor_keys;
		Engine.HoldKey("left");
		Engine.Frames(5);
		Click(0);
		Assert.Equal(5, six.ammoInClip);
		Object[] shots = Object.FindObjectsOfType(typeof(Bullet));
		Bullet b = (Bullet)shots[shots.Length - 1];
		Assert.Equal(p.gameObject, b.shooter);
		Assert.True(b.rigidbody.velocity.x < -20f);
		Key("r");
		Assert.Equal(6, six.ammoInClip);
		Assert.Equal(9, p.AskAmmo(AmmoType.bullet));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AMineSticksToTheWallAndTheCursorClicksItAway()
	{
		Player p = Game.Start();
		p.weaponsAvailable[0] = new Gun(ResourceObject.weapon_mines);
		p.AddAmmo(AmmoType.mine, 2);
		AimAt(new Vector3(-3f, 2.2f, 0f));
		Click(0);
		Clickable mine = Assert.Single(Gun.stickies);
		Assert.Equal(1.5f, mine.transform.position.x, 2);
		Assert.Equal(1, p.AskAmmo(AmmoType.mine));
		Assert.Null(p.clickableUnderCursor);
		AimAt(mine.transform.position);
		Assert.Equal(mine, p.clickableUnderCursor);
		Click(0);
		Assert.True(mine == null);
		Assert.Empty(Gun.stickies);
		Assert.Equal(1, p.AskAmmo(AmmoType.mine));
		Assert.Empty(Engine.errors);
	}

	static Damager Damager(string name, DamagerType typ, Vector3 pos, Container c)
	{
		GameObject g = new GameObject(name);
		g.transform.position = pos;
		g.AddComponent<BoxCollider>().isTrigger = true;
		g.AddComponent<ContainerObject>().InitContainer(c);
		Damager d = g.AddComponent<Damager>();
		d.typ = typ;
		d.dps = 10f;
		d.dps_struc = 5f;
		if (typ == DamagerType.acid)
		{
			Acid a = g.AddComponent<Acid>();
			a.tfModel = new GameObject("Model").transform;
			a.tfModel.parent = g.transform;
		}
		return d;
	}

	[Fact]
	public void FlamesAndAcidHurtByLayer_AcidShrinksAwayOutsideOrOnBlastProof()
	{
		Player p = Game.Start();
		Container c = p.containerObject.container;
		Structure wall = c.tiles[0, 1];
		Vector3 at = wall.transform.position + new Vector3(1f, 0.7f, 0f);
		Life burnt = Body("Enemy", LC.enemy, at), item = Body("Item", LC.item, at);
		Acid acidIn = Damager("Acid", DamagerType.acid, at, c).GetComponent<Acid>();
		Acid acidOut = Damager("Acid", DamagerType.acid, new Vector3(-20f, 0f, 0f), c).GetComponent<Acid>();
		Vector3 at2 = new Vector3(9f, 3f, 0f);
		Life flamed = Body("Enemy", LC.enemy, at2), crate = Body("Crate", LC.box, at2);
		Damager("Flame", DamagerType.flame, at2, c);
		Engine.Frames(60);
		Assert.Equal(90f, flamed.hp, 0);
		Assert.Equal(100f, crate.hp);
		Assert.Equal(90f, burnt.hp, 0);
		Assert.Equal(95f, wall.GetComponent<Life>().hp, 0);
		Assert.Equal(100f, item.hp);

		Engine.Frames(120);
		Assert.True(acidOut.tfModel.localScale.x < 1f);
		Assert.Equal(1f, acidIn.tfModel.localScale.x);
		wall.blastProof = true;
		Engine.Frames(400);
		Assert.True(acidIn == null && acidOut == null);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AThrownCanPassesThePlayerAndHitsAnEnemy()
	{
		Player p = StartWithBody();
		Vector3 at = p.transform.position;
		Life enemy = Body("Enemy", LC.enemy, at + new Vector3(3f, 0f, 0f));
		enemy.hp = enemy.maxHp = 20f;
		GameObject can = new GameObject("Can");
		can.transform.position = at - new Vector3(0.8f, 0f, 0f);
		can.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
		can.AddComponent<Rigidbody>().useGravity = false;
		can.rigidbody.velocity = new Vector3(6f, 0f, 0f);
		can.AddComponent<CanThrown>();
		Engine.Frames(20);
		Assert.NotNull(can.GetComponent<CanThrown>());
		Engine.Frames(40);
		Assert.True(enemy == null);
		Assert.Null(can.GetComponent<CanThrown>());
		Assert.Equal((int)LC.item, can.layer);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BlocksGlowWhenHurt_DrillingOpensTheFront_TheStartContainerRepairs_LooseBlocksDie()
	{
		Player p = Game.Start();
		p.transform.position = new Vector3(9f, 3f, 0f);
		Container c = p.containerObject.container;
		Structure s = c.tiles[6, 3];
		Life l = s.GetComponent<Life>();
		AimAt(new Vector3(9.2f, 5.2f, 0f));
		Click(0);
		Engine.Frames(5);
		Assert.Equal(90f, l.hp);
		Material glow = s.glowMeshRenderer.material;
		Assert.Equal(Global.global0.shaderDissolve, glow.shader);
		Assert.Equal(s.glowColor, glow.color);
		Engine.Frames(330);
		Assert.Equal(100f, l.hp);
		Assert.NotEqual(Global.global0.shaderDissolve, glow.shader);

		Engine.HoldMouse(1);
		Engine.Frames(130);
		Engine.ReleaseMouse(1);
		Assert.True(s == null && c.tiles[6, 3] == null);
		Assert.False(c.front.GetComponent<Renderer>().enabled);
		Engine.Frames(130);
		Assert.Equal(100f, c.tiles[6, 3].GetComponent<Life>().hp);

		Structure w = c.tiles[0, 1];
		Rigidbody rb = w.Loosen(DamageReason.crushed, 1f, false);
		Assert.False(rb.useGravity);
		Assert.Null(c.tiles[0, 1]);
		Engine.Frames(70);
		Assert.True(w == null);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AKilledMutantLeavesItsRagdollInItsPoseKickedAway()
	{
		Player p = Game.Start();
		Life l = Body("Mutant", LC.enemy, new Vector3(9f, 3f, 0f));
		l.hp = l.maxHp = 10f;
		l.gameObject.AddComponent<Enemy>();
		l.gameObject.AddComponent<ContainerObject>().InitContainer(p.containerObject.container);
		Transform bip = new GameObject("Bip01").transform, pelvis = new GameObject("Bip01 Pelvis").transform;
		bip.parent = l.transform;
		pelvis.parent = bip;
		pelvis.position = new Vector3(9f, 3.3f, 0f);
		pelvis.rotation = Quaternion.Euler(0f, 0f, 40f);
		AimAt(l.transform.position);
		Engine.HoldMouse(0);
		for (int i = 0; i < 30 && l != null; i++) Engine.Frame();
		Assert.True(l == null);
		Ragdoll r = Object.FindObjectOfType<Ragdoll>();
		Transform rp = Utils.FindRecursive(r.transform, "Bip01 Pelvis");
		Assert.True((rp.position - new Vector3(9f, 3.3f, 0f)).magnitude < 0.1f);
		Assert.Equal(40f, rp.eulerAngles.z, 1);
		Engine.Frames(2);
		Assert.True(rp.rigidbody.velocity.z < 0f);
		Engine.Frames(200);
		Assert.True(r == null);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EffectsRun_ParticlesFollowTheContainer_SpritesAnimsEventsSpinMaterialsGamma()
	{
		Player p = Game.Start();
		p.containerObject.container.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		Engine.Frame();
		GameObject fx = new GameObject("Fx");
		ParticleAnimator pa = fx.AddComponent<ParticleAnimator>();
		pa.force = new Vector3(0f, -2f, 0f);
		fx.AddComponent<Particles>();
		GameObject sheet = new GameObject("Sheet");
		sheet.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		SpriteSheet ss = sheet.AddComponent<SpriteSheet>();
		ss._uvTieX = 4;
		ss._uvTieY = 2;
		ss.frameRanges = new FrameRange[0];
		Door door = new GameObject("Door").AddComponent<Door>();
		GameObject leaf = new GameObject("Leaf");
		leaf.transform.parent = door.transform;
		leaf.AddComponent<AnimationEvents>();
		Anim a = leaf.AddComponent<Anim>();
		a.animationClip = new AnimationClip();
		a.animationClip.name = "Open";
		a.animationClip.length = 1f;
		a.animationClip.AddEvent(new AnimationEvent(0.6f, "Done"));
		a.speed = 2f;
		Rotating spin = new GameObject("Spin").AddComponent<Rotating>();
		Material[] mats = { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
		RandomMat rm = new GameObject("Rm").AddComponent<RandomMat>();
		rm.gameObject.AddComponent<MeshRenderer>();
		rm.materials = mats;
		Engine.Frame();
		Assert.True((pa.force - new Vector3(2f, 0f, 0f)).magnitude < 0.001f);
		door.door = a.animation;
		Assert.True(a.animation.IsPlaying("Open"));
		Assert.Equal(2f, a.animation["Open"].speed);
		Assert.Contains(rm.renderer.sharedMaterial, mats);
		Engine.Frames(32);
		Assert.Equal(new Vector2(0.25f, 0f), sheet.renderer.material.GetTextureOffset("_MainTex"));
		Assert.True(leaf == null);
		Assert.Equal(49.5f, spin.transform.localEulerAngles.y, 1);
		Texture2D gamma = (Texture2D)typeof(PostEffect_Gamma).GetField("rgbChannelTex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Global.camera.GetComponent<PostEffect_Gamma>());
		Assert.Equal(0.5f, gamma.GetPixel(64, 0).r, 2);
		Assert.Empty(Engine.errors);
	}
}
