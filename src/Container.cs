using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship of width x height tiles whose objects live under content. Keeps the list of all
/// containers, its tile grid, its interactives, and repairs the start container over time.
/// Local frame: tile (x, y) spans x..x+1 tileWidth and y..y+1 tileHeight from the origin.
/// </summary>
public class Container : MonoBehaviour {
	public static List<Container> containers = new List<Container>();

	public ContainerType type;
	public int width, height;
	public float tileWidth = 1f, tileHeight = 1f;
	public float camAngleOffset;
	[HideInInspector]
	public float playerDist;
	public float musicValue;
	public bool isUnraveled;
	public bool docked;
	public int danger;
	public bool explored;
	public GameObject content;
	public GameObject front;
	public Transform fxFlyAway;
	public Transform transformConsoleScreen;
	public AudioSource audioHomeContainer;
	public AudioSource audioMagnet;
	public Creation creation = new Creation();
	public Stack<Structure> toRepair = new Stack<Structure>();
	public float repairDelay = 2f;
	public Structure[,] tiles;
	public List<Interactive> interactives = new List<Interactive>();
	public int nCargoStored;
	[HideInInspector]
	public int nDocked;
	public float journeyDelay = 90f;

	float nextRepairTime;

	void Awake() {
		containers.Add(this);
		if (content == null) {
			Transform t = transform.Find("Content");
			if (t == null) {
				t = new GameObject("Content").transform;
				t.parent = transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
			}
			content = t.gameObject;
		}
		if (front == null && transform.Find("Front") != null) front = transform.Find("Front").gameObject;
		if (fxFlyAway == null) fxFlyAway = transform.Find("FxFlyAway");
	}

	void Start() {
		BuildStructures();
		if (tiles == null) tiles = new Structure[width, height];
		foreach (Structure s in content.GetComponentsInChildren<Structure>()) {
			if (s.container == this) SetTile(s);
		}
	}

	/// <summary>
	/// The shell: a ring of blocks round the edge of the tile grid (floors along the bottom and top
	/// rows, hull walls up the sides, from the prefab "Structures/" + tile part, sized to the tile)
	/// and a front to hide the inside, which drilling removes.
	/// </summary>
	void BuildStructures() {
		if (front == null) {
			front = new GameObject("Front");
			front.AddComponent<MeshRenderer>();
			front.transform.parent = transform;
		}
		for (int x = 0; x < width; x++) for (int y = 0; y < height; y++) {
			if (x > 0 && y > 0 && x < width - 1 && y < height - 1) continue;
			TilePart part = y == 0 || y == height - 1 ? TilePart.floor : TilePart.wall_hull;
			GameObject b = Resource.Load("Structures/" + part);
			PlaceBlock(b, x, y).GetComponent<Structure>().Init(this, part, b, x, y);
		}
	}

	/// <summary>
	/// A copy of a block's prefab at tile (x, y), sized to the tile.
	/// </summary>
	GameObject PlaceBlock(GameObject baseOb, int x, int y) {
		GameObject go = Instantiate(baseOb, transform.TransformPoint(new Vector3(x * tileWidth, y * tileHeight, 0f)), transform.rotation) as GameObject;
		go.transform.parent = content.transform;
		go.transform.localScale = new Vector3(tileWidth, tileHeight, 1f);
		go.GetComponent<BoxCollider>().center = new Vector3(0.5f, 0.5f, 0f);
		return go;
	}

	void OnDestroy() {
		containers.Remove(this);
	}

	void Update() {
		if (Global.player != null) {
			Vector3 d = Global.player.transform.position - (Vector3)GetBounds().center;
			d.z = 0f;
			playerDist = d.magnitude;
			if (Global.player.containerObject != null && Global.player.containerObject.container == this) {
				explored = true;
				if (type == ContainerType.home) StoreCargo(Global.player);
			}
		}
		if (type == ContainerType.home && Global.gameMode == GameMode.arcade) UpdateArcade();
		if (type == ContainerType.home && Global.gameMode == GameMode.journey) UpdateJourney();
		if (type == ContainerType.home && Global.gameMode == GameMode.tutorial) UpdateTutorial();
		// Repairs start repairDelay after the first block is queued, one block per repairDelay.
		if (toRepair.Count == 0) nextRepairTime = Time.time + repairDelay;
		else if (Time.time >= nextRepairTime) {
			nextRepairTime = Time.time + repairDelay;
			Repair(toRepair.Pop());
		}
	}

	public static Container GetStartContainer() {
		foreach (Container c in Live()) {
			if (c.type == ContainerType.home) return c;
		}
		return null;
	}

	public static int GetNDockedContainers() {
		int n = 0;
		foreach (Container c in Live()) {
			if (c.docked) n++;
		}
		return n;
	}

	public static List<Container> GetUnexploredContainers() {
		List<Container> list = new List<Container>();
		foreach (Container c in Live()) {
			if (!c.explored) list.Add(c);
		}
		return list;
	}

	public Bounds2 GetLocalBounds() {
		Bounds2 b = new Bounds2(Vector2.zero);
		b.Encapsulate(new Vector2(width * tileWidth, height * tileHeight));
		return b;
	}

	/// <summary>
	/// The world box around the four rotated corners of the local bounds.
	/// </summary>
	public Bounds2 GetBounds() {
		Bounds2 l = GetLocalBounds();
		Bounds2 b = new Bounds2(transform.TransformPoint(l.min));
		b.Encapsulate(transform.TransformPoint(l.max));
		b.Encapsulate(transform.TransformPoint(new Vector3(l.min.x, l.max.y, 0f)));
		b.Encapsulate(transform.TransformPoint(new Vector3(l.max.x, l.min.y, 0f)));
		return b;
	}

	public void AddInteractive(Interactive io) {
		if (io == null) return;
		if (!interactives.Contains(io)) interactives.Add(io);
		io.container = this;
	}

	public void RemoveInteractive(Interactive io) {
		if (io == null) return;
		interactives.Remove(io);
		if (io.container == this) io.container = null;
	}

	public void StructureRemoved(TilePart part, int x, int y) {
		if (InGrid(x, y) && tiles[x, y] != null && tiles[x, y].tilePart == part) tiles[x, y] = null;
	}

	/// <summary>
	/// Nothing is drawn here, so there are no meshes to combine.
	/// </summary>
	public void CombineMeshes(bool immediately, float delay) {
	}

	public void PutBackFront() {
		ShowFront(true);
	}

	public void RemoveFront() {
		ShowFront(false);
	}

	public void EnableFxFlyAway() {
		if (fxFlyAway == null) return;
		foreach (ParticleEmitter pe in fxFlyAway.GetComponentsInChildren<ParticleEmitter>()) pe.emit = true;
	}

	public void SetMagnetAudio(bool on) {
		if (audioMagnet == null) return;
		if (!on) audioMagnet.Stop();
		else if (!audioMagnet.isPlaying) {
			audioMagnet.loop = true;
			audioMagnet.volume = Global.optionsVolumeSound;
			audioMagnet.Play();
		}
	}

	void ShowFront(bool show) {
		if (front == null) return;
		foreach (Renderer r in front.GetComponentsInChildren<Renderer>()) r.enabled = show;
	}

	static List<Container> Live() {
		for (int i = containers.Count - 1; i >= 0; i--) {
			if (containers[i] == null) containers.RemoveAt(i);
		}
		return containers;
	}

	List<Container> Visitors() {
		List<Container> list = new List<Container>(Live());
		list.Remove(this);
		return list;
	}

	bool InGrid(int x, int y) {
		return tiles != null && x >= 0 && y >= 0 && x < tiles.GetLength(0) && y < tiles.GetLength(1);
	}

	void SetTile(Structure s) {
		if (InGrid(s.x, s.y)) tiles[s.x, s.y] = s;
	}

	/// <summary>
	/// A block that still exists is put back in its tile at full health; a destroyed one is
	/// rebuilt from its base object when that still exists.
	/// </summary>
	void Repair(Structure s) {
		Structure r = s;
		if (s == null) {
			if (ReferenceEquals(s, null) || s.baseOb == null) return;
			r = PlaceBlock(s.baseOb, s.x, s.y).GetComponentInChildren<Structure>();
			if (r == null) return;
		}
		r.loosened = false;
		r.Init(this, s.tilePart, s.baseOb, s.x, s.y);
		SetTile(r);
		Life life = r.GetComponent<Life>();
		if (life != null) {
			life.hp = life.maxHp;
			r.OnRegen();
		}
	}

	/// <summary>
	/// The cargo the player brings home goes into the hold once: each piece falls into its box, and
	/// the score gains it.
	/// </summary>
	void StoreCargo(Player p) {
		for (; nCargoStored < p.collected.Count; nCargoStored++) {
			Cargo.Add(p.collected[nCargoStored]);
			p.score += Utils.CargoToScore(1);
			Checklist.ActionDone(DoneEvent.stored_cargo);
		}
	}

	/// <summary>
	/// Arcade waves, run by the start container: the lever's pull (start with a wait set) brings one
	/// container more than the last wave, docking one a second beside it; switching the magnet off
	/// undocks them, they float away after a while (not one holding the player), and then the next
	/// start waits.
	/// </summary>
	void UpdateArcade() {
		List<Container> visitors = Visitors();
		switch (Global.arcadeState) {
		case ArcadeState.start:
			if (Global.arcadeWait <= 0f || Time.time < Global.arcadeWait) break;
			Global.arcadeNContainers++;
			Global.arcadeState = ArcadeState.new_wave;
			break;
		case ArcadeState.new_wave:
			if (Time.time < Global.arcadeWait) break;
			if (visitors.Count >= Global.arcadeNContainers) {
				Global.arcadeState = ArcadeState.exploring;
				break;
			}
			Dock(visitors);
			Global.arcadeWait = Time.time + 1f;
			break;
		case ArcadeState.magnet_off:
			foreach (Container c in visitors) c.docked = false;
			Global.arcadeWait = Time.time + 3f;
			Global.arcadeState = ArcadeState.float_away;
			break;
		case ArcadeState.float_away:
			if (Time.time < Global.arcadeWait) break;
			foreach (Container c in visitors) {
				if (Global.player.containerObject.container != c) Destroy(c.gameObject);
			}
			if (visitors.Count == 0) {
				Global.arcadeState = ArcadeState.wait_start;
				Interactive.SetActive(Global.ioNavigator, true);
			}
			break;
		}
	}

	/// <summary>
	/// A new container docks beside the last visitor, with the home's tile size, filled from the
	/// world's seed with its number in the run.
	/// </summary>
	void Dock(List<Container> visitors) {
		Container v = new GameObject("Container " + visitors.Count).AddComponent<Container>();
		v.width = 14;
		v.height = height;
		v.tileWidth = tileWidth;
		v.tileHeight = tileHeight;
		v.docked = true;
		v.transform.position = transform.TransformPoint(new Vector3((width + 1 + visitors.Count * 15) * tileWidth, 0f, 0f));
		v.creation.Fill(v, ++nDocked);
	}

	/// <summary>
	/// Journey: once the lever has asked for it, a container docks every journeyDelay seconds.
	/// </summary>
	void UpdateJourney() {
		if (Global.nextContainerTime <= 0f || Time.time < Global.nextContainerTime) return;
		Dock(Visitors());
		Global.nextContainerTime = Time.time + journeyDelay;
	}

	/// <summary>
	/// Tutorial: while the lever is on, containers dock until there are as many as the checklist has
	/// come to.
	/// </summary>
	void UpdateTutorial() {
		MagnetState s = Global.ioMagnetLever.GetComponent<MagnetLever>().state;
		if ((s == MagnetState.on || s == MagnetState.on_disabled) && nDocked < Tutorial.ContainersWanted()) Dock(Visitors());
	}
}
