/*
 * Represents one breakable tile piece in a Container grid and reports its damage, death and
 * loosening back to that container. Init records the container, tile part and grid cell and
 * disables the component, so it gets no Update calls. Damage and regeneration recolor or dissolve
 * a glow mesh by health. Death and loosening first ask the container to recombine meshes after a
 * delay, then unregister the piece through Invalidate. Decoration pieces expose the cell regions
 * they fill as a bitmask.
 */
using System.Collections;
using UnityEngine;

public class Structure : MonoBehaviour
{
    public Color glowColor = Color.red;

    [HideInInspector]
    public Container container;

    [HideInInspector]
    public TilePart tilePart;

    [HideInInspector]
    public GameObject baseOb;

    public MeshRenderer glowMeshRenderer;
    Color glowMeshOrigColor;
    Shader origShader;
    Texture origTexture;

    public bool blastProof;

    [HideInInspector]
    public bool loosened;

    public bool shootThrough;

    public bool deco;

    public DecoNeed decoNeedsFloor;
    public DecoNeed decoNeedsCeiling;
    public DecoNeed decoNeedsLeft;
    public DecoNeed decoNeedsRight;

    public DecoAttachment decoAttach;

    public bool decoFillBFL = false;
    public bool decoFillBFR = false;
    public bool decoFillBBL = false;
    public bool decoFillBBR = false;
    public bool decoFillUFL = false;
    public bool decoFillUFR = false;
    public bool decoFillUBL = false;
    public bool decoFillUBR = false;
    public bool decoFillFloor = false;
    public bool decoFillLeft = false;
    public bool decoFillRight = false;
    public bool decoFillCeiling = false;
    public bool decoFillFront = false;
    public bool decoFillBack = false;
    [HideInInspector]
    public int mDecoFillBits = 0;
    bool fillBitsInit = false;
    /// <summary>
    /// Built on first read and cached: corners use bits 0x01 to 0x80, floor, left, right and
    /// ceiling 0x100 to 0x800, front and back 0x10000 and 0x20000. Floor plus back gives 0x20100,
    /// and flags changed after the first read are ignored.
    /// </summary>
    public int decoFillBits
    {
        get
        {
            if (!fillBitsInit)
            {
                mDecoFillBits = 0;
                if (decoFillBFL)
                {
                    mDecoFillBits |= 0x01;
                }
                if (decoFillBFR)
                {
                    mDecoFillBits |= 0x02;
                }
                if (decoFillBBL)
                {
                    mDecoFillBits |= 0x04;
                }
                if (decoFillBBR)
                {
                    mDecoFillBits |= 0x08;
                }
                if (decoFillUFL)
                {
                    mDecoFillBits |= 0x10;
                }
                if (decoFillUFR)
                {
                    mDecoFillBits |= 0x20;
                }
                if (decoFillUBL)
                {
                    mDecoFillBits |= 0x40;
                }
                if (decoFillUBR)
                {
                    mDecoFillBits |= 0x80;
                }
                if (decoFillFloor)
                {
                    mDecoFillBits |= 0x0100;
                }
                if (decoFillLeft)
                {
                    mDecoFillBits |= 0x0200;
                }
                if (decoFillRight)
                {
                    mDecoFillBits |= 0x0400;
                }
                if (decoFillCeiling)
                {
                    mDecoFillBits |= 0x0800;
                }
                if (decoFillFront)
                {
                    mDecoFillBits |= 0x10000;
                }
                if (decoFillBack)
                {
                    mDecoFillBits |= 0x20000;
                }
            }
            fillBitsInit = true;
            return mDecoFillBits;
        }
    }

    [HideInInspector]
    public int x, y;

    /// <summary>
    /// Seconds the container waits before recombining meshes after this piece is hit.
    /// </summary>
    float recombineDelay = 10.0F;
	
    public void Init(Container _container, TilePart _tile_part, GameObject _baseOb, int _x, int _y)
    {
        container = _container;
        tilePart = _tile_part;
        baseOb = _baseOb;
        x = _x;
        y = _y;
        // The glow mesh's original color, shader and texture are saved so UpdateGlow can restore
        // them at full health.
        if (glowMeshRenderer)
        {
            glowMeshOrigColor = glowMeshRenderer.material.color;
            origShader = glowMeshRenderer.material.shader;
            origTexture = glowMeshRenderer.material.mainTexture;
            glowMeshRenderer.gameObject.layer = (int)LC.platform_glow;
        }
        enabled = false;
    }

    /// <summary>
    /// Works once: container is null afterwards, so later calls do nothing. Non-deco pieces free
    /// their cell and wake items and ragdolls within 1.5 tile sizes of a point half a tile to the
    /// right. Pieces of the start container are queued for repair.
    /// </summary>
    void Invalidate()
    {
        if (container != null)
        {
            if (!deco)
            {
                container.StructureRemoved(tilePart, x, y);
                int mask = Layer.Mask(new LC[] { LC.item, LC.ragdoll });
                Collider[] objectsAround = Physics.OverlapSphere(new Vector2(transform.position.x + container.tileWidth * 0.5F, transform.position.y), Mathf.Max(container.tileWidth, container.tileHeight) * 1.5F, mask);
                foreach (Collider ob in objectsAround)
                {
                    if (ob.gameObject.GetComponent<ContainerObject>())
                    {
                        ob.gameObject.GetComponent<ContainerObject>().Unpause();
                    }
                }
            }
            if (container == Container.GetStartContainer())
            {
                container.toRepair.Push(this);
            }
        }
        container = null;
    }

    /// <summary>
    /// The drilled handling must run before Invalidate, which clears container.
    /// </summary>
    public void OnKill(DamageInfo damageInfo)
    {
        if (container)
        {
            container.CombineMeshes(false, recombineDelay);
        }

        if (damageInfo.damageReason == DamageReason.drilled && Global.gameMode == GameMode.tutorial)
        {
            Tutorial.Drilled(this);
        }

        if (damageInfo.damageReason == DamageReason.drilled && container != null)
        {
            container.RemoveFront();
        }
        Invalidate();
    }

    public void OnDamage(DamageInfo damageInfo)
    {
        if (container)
        {
            container.CombineMeshes(false, recombineDelay);
        }
        UpdateGlow();
    }

    public void OnRegen()
    {
        UpdateGlow();
    }

    /// <summary>
    /// Finds the glow mesh lazily if none was assigned. Below full health, the dissolve shader
    /// replaces the original once. The slice grows from 0 to 0.4 as health falls to 80%, then from
    /// 0.4 to 1 at zero; at 40% it is 0.4 + 0.6 * 0.5 = 0.7. At full health the original shader and
    /// color return.
    /// </summary>
    private void UpdateGlow()
    {
        if (glowMeshRenderer == null)
        {
            Transform glowTransform = FindGlowMesh(transform);
            if (glowTransform != null)
            {
                glowMeshRenderer = glowTransform.GetComponent<MeshRenderer>();
                if (glowMeshRenderer != null)
                {
                    glowMeshOrigColor = glowMeshRenderer.material.color;
                    origShader = glowMeshRenderer.material.shader;
                    origTexture = glowMeshRenderer.material.mainTexture;
                }
            }
        }
        if (glowMeshRenderer != null)
        {
            Life l = GetComponent<Life>();
            float pct = l.hp / l.maxHp;
            float pctFull = 1.0F;
            if (pct < pctFull)
            {
                if (glowMeshRenderer.material.shader == origShader)
                {
                    glowMeshRenderer.material.shader = Global.global0.shaderDissolve;
                    glowMeshRenderer.material.SetTexture("_MainTex", origTexture);
                    glowMeshRenderer.material.SetTexture("_SliceGuide", Global.global0.textureDissolve);
                }
                glowMeshRenderer.material.color = glowColor;
                float slice;
                if (pct > 0.8F)
                {
                    slice = (1.0F - pct) * 2.0F;
                }
                else
                {
                    slice = 0.4F + 0.6F * (1.0F - pct / 0.8F);
                }
                glowMeshRenderer.material.SetFloat("_SliceAmount", slice);
            }
            else
            {
                glowMeshRenderer.material.shader = origShader;
                glowMeshRenderer.material.color = Color.Lerp(glowMeshOrigColor, glowColor, 1.0F - pct);
            }
        }
    }

    /// <summary>
    /// Depth-first search returning the first descendant on the platform_glow layer, in child
    /// order.
    /// </summary>
    Transform FindGlowMesh(Transform t)
    {
        for (int i = 0; i < t.GetChildCount(); ++i)
        {
            Transform child = t.GetChild(i);
            if (Layer.IsOneOf(child.gameObject.layer, new LC[]{LC.platform_glow}))
            {
                return child;
            }
            Transform child_glow = FindGlowMesh(child);
            if (child_glow != null)
            {
                return child_glow;
            }
        }
        return null;
    }

    /// <summary>
    /// Frees the piece as a gravity-free rigidbody and removes it from the grid. After dur it dies
    /// through Life with zero damage, or is destroyed if it has no Life. StartCoroutine runs
    /// CLoosen up to its first yield before returning, so the returned Rigidbody already exists.
    /// </summary>
    public Rigidbody Loosen(DamageReason dr, float dur, bool towards_wormhole)
    {
        if (container)
        {
            container.CombineMeshes(false, recombineDelay);
        }
        loosened = true;
        Invalidate();
        StartCoroutine(CLoosen(dr, dur));
        return GetComponent<Rigidbody>();
    }

    IEnumerator CLoosen(DamageReason dr, float dur)
    {
        Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
        if (rigidbody == null)
        {
            rigidbody = gameObject.AddComponent<Rigidbody>();
        }
        // Clearing constraints lets it move and rotate freely.
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.useGravity = false;
        yield return new WaitForSeconds(dur);
        if (GetComponent<Life>())
        {
            GetComponent<Life>().Die(new DamageInfo(0.0F, null, transform.position, dr));
        }
        else
        {
            Utils.DestroyRecursively(transform);
        }
    }
}
