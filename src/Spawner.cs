/*
 * Spawns resources in timed groups at this object's position, starting a new group whenever fewer
 * than spawnIfLessThan of its spawns are alive. Update drives everything from one time gate,
 * spawnAfter: a group of spawnAmount starts, and its members then appear one per spawnDelay. Each
 * spawned object gets an OnSpawned message carrying this spawner, and OnSpawnLost lowers the alive
 * count. Pause and Unpause shift both timers by the paused time. A permanent shut down can wake
 * another shut-down spawner in the same container before this one is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    /// <summary>
    /// A new group starts only while spawnsAlive is below this, so with 1 the next group waits
    /// until every earlier spawn is lost.
    /// </summary>
    public int spawnIfLessThan = 1;
    public int spawnAmount = 1;
    public float firstSpawnGroupDelay;
    public float spawnGroupDelay;
    public ResourceObject spawnRes;
    public Transform spawnIn;
    public float spawnDelay = 1.0F;
    public bool hostileSpawn = true;

    private int spawnsAlive;
    /// <summary>
    /// Spawns still owed in the current group; a new group can start only when this is 0.
    /// </summary>
    private int toSpawn;
    /// <summary>
    /// One shared gate for group delays, the gap between spawns and the 5-second retry when
    /// spawning is blocked; a spawn happens only once Time.time is strictly past it.
    /// </summary>
    private float spawnAfter;
    /// <summary>
    /// False until the first spawn after start or reactivation, so the first group skips
    /// spawnGroupDelay and waits only firstSpawnGroupDelay.
    /// </summary>
    private bool firstSpawnDone;

    public float shutDownDuration;
    public bool shutDownPermanently = true;
    private bool shutDown;
    private float shutDownReactivateTime;

    public GameObject gibModel;
    public bool gibModelGib = true;
    public SFX sfxGib;
    public SFX sfxGrow;
    public string animGrow = string.Empty;
    public Transform animationTransform;
    public Transform[] tfGlow;

    public int availableCredits = 2;

    private bool paused;
    private float pauseTime;

    private ContainerObject containerObject;

    void Awake()
    {
        containerObject = GetComponent<ContainerObject>();
    }

    void Start()
    {
        spawnAfter = Time.time + firstSpawnGroupDelay;
    }

    void Update()
    {
        if (paused)
        {
            return;
        }

        // While shut down nothing spawns. Once the reactivate time passes, the spawner resets as
        // on start: interaction is re-enabled, the light comes on, and the grow animation and
        // sound play. The first group is again delayed by firstSpawnGroupDelay.
        if (shutDown)
        {
            if (Time.time >= shutDownReactivateTime)
            {
                shutDown = false;
                Interactive pi = GetComponent<Interactive>();
                if (pi != null)
                {
                    pi.disabled = false;
                }
                firstSpawnDone = false;
                spawnAfter = Time.time + firstSpawnGroupDelay;
                toSpawn = 0;
                SetLight(true);
                if (animationTransform != null)
                {
                    animationTransform.animation.Play(animGrow);
                    animationTransform.localScale = new Vector3(1.0F, 1.0F, 1.0F);
                }
                Audio.PlaySFX(sfxGrow, transform.position);
            }
            else
            {
                return;
            }
        }

        // For later groups spawnAfter moves spawnGroupDelay ahead, so with a delay of 10 the
        // group's first spawn comes 10 s after this frame. For the first group spawnAfter has
        // already passed, so the first spawn happens in this same Update.
        if (spawnsAlive < spawnIfLessThan && toSpawn == 0 && Time.time > spawnAfter)
        {
            toSpawn = spawnAmount;
            if (firstSpawnDone)
            {
                spawnAfter = Time.time + spawnGroupDelay;
            }
        }

        if (toSpawn > 0 && Time.time > spawnAfter)
        {
            if (hostileSpawn)
            {
                // Don't spawn right in front of player.
                float SUPPRESS_X = 8.0F;
                float SUPPRESS_Y = 2.0F;
                Vector3 diff = transform.position - Global.player.transform.position;
                if (Mathf.Abs(diff.x) < SUPPRESS_X && Mathf.Abs(diff.y) < SUPPRESS_Y)
                {
                    spawnAfter = Time.time + 5.0F;
                    return;
                }

                // Max number of enemies.
                int maxEnemies = Enemy.nEnemiesMaxOutside;
                if (containerObject.container == Global.player.containerObject.container)
                {
                    maxEnemies = Enemy.nEnemiesMaxInside;
                }
                if (Enemy.nEnemies > maxEnemies)
                {
                    spawnAfter = Time.time + 5.0F;
                    return;
                }
            }

            Container ct = null;
            if (containerObject != null)
            {
                ct = containerObject.container;
            }

            // The spawn is raised 0.2 above the spawner and parented to spawnIn if set, else to
            // the spawner.
            GameObject spawned = Resource.Spawn(ct, transform.position + new Vector3(0, 0.2F, 0), spawnRes, false, false);
            if (spawnIn == null)
            {
                spawned.transform.parent = transform;
            }
            else
            {
                spawned.transform.parent = spawnIn;
            }
            spawned.SendMessage("OnSpawned", gameObject);
            spawnsAlive++;
            toSpawn--;
            firstSpawnDone = true;
            spawnAfter = Time.time + spawnDelay;
        }
    }

    /// <summary>
    /// Adds n to the current group and opens the gate at once; because a group only starts when
    /// toSpawn is 0, this bypasses spawnIfLessThan and the group delay.
    /// </summary>
    public void ForceSpawn(int n)
    {
        toSpawn += n;
        spawnAfter = Time.time;
    }

    /// <summary>
    /// Size is base_amount times the difficulty multiplier, floored and clamped to 1..6, and always
    /// 1 in the tutorial. For example, base 3 with multiplier 1.5 gives 4, and a size over 3 lets a
    /// new group start while one spawn is still alive.
    /// </summary>
    public void Randomize(float danger, int base_amount)
    {
        float amountMult;
        Difficulty.GetSpawnerProps(danger, out amountMult, out firstSpawnGroupDelay, out spawnGroupDelay);

        int newAmount = Mathf.FloorToInt(base_amount * amountMult);
        if (newAmount < 1)
        {
            newAmount = 1;
        }
        if (newAmount > 6)
        {
            newAmount = 6;
        }

        if (Global.gameMode == GameMode.tutorial)
        {
            // In the tutorial, only spawn one.
            newAmount = 1;
        }

        spawnAmount = newAmount;
        spawnIfLessThan = (spawnAmount > 3 ? 2 : 1);
        spawnDelay = 1.0F;
    }

    public void OnSpawnLost()
    {
        spawnsAlive--;
    }

    public void Pause()
    {
        pauseTime = Time.time;
        paused = true;
        SetLight(false);
    }

    /// <summary>
    /// Both timers move forward by the paused time, so a spawner paused for 4 s keeps the same
    /// remaining wait; spawn_quickly instead restarts as a first group.
    /// </summary>
    public void Unpause(bool spawn_quickly)
    {
        shutDownReactivateTime += Time.time - pauseTime;
        spawnAfter += Time.time - pauseTime;
        paused = false;
        if (!shutDown)
        {
            SetLight(true);
        }
        if (spawn_quickly)
        {
            firstSpawnDone = false;
            spawnAfter = Time.time + firstSpawnGroupDelay;
        }
    }

    /// <summary>
    /// Permanent: reactivates a random shut-down sibling spawner in this container within 0 to 8 s.
    /// It then removes this spawner's interaction, leaves an optional gib model, awards score and
    /// destroys this object with its children. Otherwise the spawner only shuts down for
    /// shutDownDuration.
    /// </summary>
    public void OnShutDown(Player p)
    {
        if (shutDownPermanently)
        {
            // Start another spawner.
            if (containerObject.container != null)
            {
                List<Spawner> ss = new List<Spawner>();
                foreach (Transform child in containerObject.container.content.transform)
                {
                    Spawner s = child.GetComponent<Spawner>();
                    if (s != null && s.shutDown)
                    {
                        ss.Add(s);
                    }
                }
                if (ss.Count > 0)
                {
                    ss[Rnd.Range(0, ss.Count)].UnShutDown(Rnd.Range(0, 8.0F));
                }
            }

            if (Global.gameMode == GameMode.tutorial)
            {
                Tutorial.SpawnerDestroyed();
            }

            Global.hud.SetContextAction(null);
            if (containerObject.container != null)
            {
                containerObject.container.RemoveInteractive(GetComponent<Interactive>());
            }
            if (gibModel)
            {
                GameObject gibModelInstance = Instantiate(gibModel, transform.position, transform.rotation) as GameObject;
                if (gibModelGib)
                {
                    ContainerObject c = GetComponent<ContainerObject>();
                    if (c == null)
                    {
                        Debug.LogWarning("Can't use gibmodel for '" + name + "'; need ContainerObject component");
                    }
                    else
                    {
                        // The gib copy joins this object's parent and gets a ContainerObject on
                        // the same container before Gib runs on it.
                        gibModelInstance.transform.parent = transform.parent;
                        ContainerObject c_new = gibModelInstance.AddComponent<ContainerObject>() as ContainerObject;
                        c_new.InitContainer(c.container);
                        c_new.Gib();
                    }
                }
            }
            Audio.PlaySFX(sfxGib, transform.position);
            p.score += Utils.SpawnersToScore(1);
            p.destroyedSpawners++;
            if (!Global.hideHighscores)
            {
                p.containerObject.SpawnText("+" + Utils.SpawnersToScore(1), MessageType.pickup);
            }
            Utils.DestroyRecursively(transform);
        }
        else
        {
            ShutDown();
        }
    }

    public void ShutDown()
    {
        ShutDown(shutDownDuration);
    }

    /// <summary>
    /// Scale 0.001 hides the model until reactivation restores scale 1.
    /// </summary>
    public void ShutDown(float time)
    {
        shutDown = true;
        if (animationTransform != null)
        {
            animationTransform.localScale = new Vector3(0.001F, 0.001F, 0.001F);
        }

        shutDownReactivateTime = Time.time + time;
        Interactive p = GetComponent<Interactive>();
        if (p != null)
        {
            p.disabled = true;
        }
        SetLight(false);
    }

    /// <summary>
    /// Only moves the reactivate time; shutDown stays true until Update sees that time pass.
    /// </summary>
    public void UnShutDown(float delay)
    {
        shutDownReactivateTime = Time.time + delay;
    }

    /// <summary>
    /// Toggles the first Light among the children and the renderer of each tfGlow transform.
    /// </summary>
    void SetLight(bool light_on)
    {
        Light l = GetComponentInChildren<Light>();
        if (l)
        {
            l.enabled = light_on;
        }
        foreach (Transform tfGlow0 in tfGlow)
        {
            tfGlow0.renderer.enabled = light_on;
        }
    }
}
