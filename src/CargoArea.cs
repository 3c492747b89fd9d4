/*
 * Builds a visual stack of cargo boxes inside a bounded area and drops collected items onto the
 * newest box. The bounds are split into a grid three cells wide and two deep, and AddBox follows a
 * nine-step pattern per two-layer tier, sometimes replacing small boxes with a high or large one.
 * Each new box becomes the drop target and allows one more drop. Add spawns a falling cargo object
 * above that target, adding a box first when no drop is left. SetCollectible supplies the sticker
 * material given to each box.
 */
using UnityEngine;
using System.Collections.Generic;

public class CargoArea {
    /// <summary>
    /// Records the grid cell, its world position and the spawned object, so RemoveBox can find
    /// boxes by cell.
    /// </summary>
    private class CargoBox {
        public int x, y, z;
        public GameObject gob;
        public Vector3 pos;

        public CargoBox(CargoArea area, int _x, int _y, int _z, GameObject res, Material sticker) {
            x = _x;
            y = _y;
            z = _z;
            pos = area.GetPos(x, y, z);
            // Adds a random yaw of up to 10 degrees either way.
            gob = Object.Instantiate(res, pos, Quaternion.Euler(0, Rnd.Range(-10f, 10f), 0)) as GameObject;
            // The 0.95 factor leaves small gaps between neighbouring boxes.
            gob.transform.localScale = area.GetUnitSize() * 0.95f;
            gob.transform.Find("Sticker").renderer.material = sticker;
        }
        public void Remove() {
            Object.Destroy(gob);
        }
    }
/*-----------------------------------------------------------------------------
  Variables
-----------------------------------------------------------------------------*/
    private int progress = 0;
    private List<CargoBox> boxes;
    private Bounds bounds;
    private int area;
    private Vector3 dropPos;
    private Material sticker;
    private int boxRemaining = 0;

    public int collectibleNr;

/*-----------------------------------------------------------------------------
  Init
-----------------------------------------------------------------------------*/
    public CargoArea(int _area, Bounds _bounds) {
        area = _area;
        bounds = _bounds;
        boxes = new List<CargoBox>();
        boxRemaining = 0;
    }
    public void SetCollectible(Collectible collectible) {
        string path = "Cargo/Material_item" + area;
        sticker = Resources.Load(path) as Material;
        if (sticker == null) {
            Debug.LogError("Couldn't load material '" + path + "'");
        }
        // Changes the texture on the loaded material itself, which is the one handed to each box
        // of this area.
        sticker.mainTexture = collectible.iconTexture;
        collectibleNr = collectible.nr;
    }
/*-----------------------------------------------------------------------------
  Drop
-----------------------------------------------------------------------------*/
    public void Add(Collectible coll) {
        // Each Add*Box helper sets the allowance to 1, so every box takes exactly one drop.
        if (boxRemaining <= 0) {
            AddBox();
        }
        boxRemaining--;
        Vector3 pos = dropPos;
        // The object spawns at height 16 and is told to stop at the box's height.
        pos.y = 16f;
        GameObject gob = Resource.Spawn(Container.GetStartContainer(), pos, ResourceObject.cargo_stored, false, false);
        CommittingCargo com = gob.GetComponent<CommittingCargo>();
        com.endY = dropPos.y;
        com.collectible = coll;
        Utils.Effect(com.pfxBeamInCargo, pos, 10f, null);
        Audio.PlaySFX(com.sfxBeamInCargo, pos);
    }

/*-----------------------------------------------------------------------------
  Box structure
-----------------------------------------------------------------------------*/
    public void AddBox() {
        // fill picks the step within a tier, and each tier of nine steps rises two layers. For
        // example, progress 10 gives fill 1 and y2 2.
        int fill = progress % 9;
        int y2 = (progress / 9) * 2;
        int x, z;
        if (fill < 6) {                
            // For fill 0 to 5, the pairs (fill mod 3, fill mod 2) are all distinct, so the six
            // cells are each filled once.
            x = (fill + area + y2) % 3;
            z = (fill + y2) % 2;
            AddSmallBox(x, z, y2);
        }
        else if (fill == 6) {
            // The high box takes column 0 or 2 at the back row, replacing the small box there.
            x = ((area + y2) % 2) * 2;
            z = 1;
            RemoveBox(x, z, y2);
            AddHighBox(x, z, y2);
        }
        else if (fill == 7) {
            // The large box covers two columns on the side away from the high box: x 1 to 2 when
            // the high box is at 0, and x 0 to 1 when it is at 2.
            x = (area + y2 + 1) % 2;
            z = 0;
            RemoveBox(x + 0, z + 0, y2);
            RemoveBox(x + 1, z + 0, y2);
            RemoveBox(x + 0, z + 1, y2);
            RemoveBox(x + 1, z + 1, y2);
            AddLargeBox(x, z, y2);
        }
        else {
            // Places a small box on the upper layer, in the high box's column at the front row.
            x = ((area + y2) % 2) * 2;
            z = 0;
            AddSmallBox(x, z, y2 + 1);
        }
        progress++;
    }
    private void AddSmallBox(int x, int z, int y) {
        CargoBox box = new CargoBox(this, x, y, z, Resource.Load("Cargo/Cargo_small"), sticker);
        UpdateDropPos(box);
        boxes.Add(box);
        boxRemaining = 1;
    }
    private void AddHighBox(int x, int z, int y) {
        CargoBox box = new CargoBox(this, x, y, z, Resource.Load("Cargo/Cargo_high"), sticker);
        UpdateDropPos(box);
        boxes.Add(box);
        boxRemaining = 1;
    }
    private void AddLargeBox(int x, int z, int y) {
        CargoBox box = new CargoBox(this, x, y, z, Resource.Load("Cargo/Cargo_large"), sticker);
        UpdateDropPos(box);
        boxes.Add(box);
        boxRemaining = 1;
    }
    private void RemoveBox(int x, int z, int y) {
        // Walks backwards so RemoveAt does not skip entries, and removes every box in that cell.
        for (int i = boxes.Count - 1; i >= 0; i--) {
            CargoBox box = boxes[i];
            if (box.x == x && box.y == y && box.z == z) {
                boxes[i].Remove();
                boxes.RemoveAt(i);
            }
        }
    }
    private void UpdateDropPos(CargoBox box) {
        dropPos = new Vector3(box.pos.x, box.pos.y, box.pos.z);
    }
    public Vector3 GetPos(int x, int y, int z) {
        Vector3 p = GetUnitSize();
        Vector3 offset = Container.GetStartContainer().transform.position;
        // Gives cell centres offset from the bounds minimum and container; the height is scaled by
        // 0.95 to match the shrunk boxes.
        return offset + bounds.min + new Vector3(
            (x + 0.5f) * p.x,
            (y + 0.5f) * p.y * 0.95f,
            (z + 0.5f) * p.z);
    }
    /// <summary>
    /// With a bounds size of (6, y, 4), the cell size is (2, 2, 2), since the height copies the
    /// width.
    /// </summary>
    public Vector3 GetUnitSize() {
        Vector3 size = bounds.size;
        float w = size.x / 3f;
        float l = size.z / 2f;
        float h = w;
        return new Vector3(w, h, l);
    }
}
