/*
 * Drives a pooled infantry enemy that chases and fires at the local player. A repeating Refresh
 * measures the flat XZ distance to the player. ManageUpdate, run by ManagedUpdate while the enemy
 * is enabled, turns that distance and the last hit time into a target, moves the NavMeshAgent, and
 * starts or stops a repeating Shoot. Shoot spends ammo and, when it runs out, retreats to the
 * spawn point and schedules Reload. Kill lays the body on the ground; after that ManageUpdate only
 * waits to despawn it, and LateUpdate feeds speed and firing state to the Animator.
 */
using UnityEngine;
using UnityEngine.AI;
using Lean;
using static StaticStrings;

public partial class EnemyInfantry : MonoBehaviour, IManagedUpdated
{
    public NavMeshAgent navMeshAgent;
    public bool shoot = false;
    public float ammo = 0;
    /// <summary>
    /// True from an empty magazine until Reload runs; Shoot does nothing in that time.
    /// </summary>
    bool reloading = false;
    /// <summary>
    /// True while a repeating Shoot is scheduled; ManageUpdate sets it and NoShoot clears it.
    /// </summary>
    bool shooting = false;

    [SerializeField]  private AudioSource   moveAudio;
    [SerializeField]  private Particle_Fire_System projectilePrefab;
    Particle_Fire_System particleFireSystem;
    [SerializeField] private Renderer muzzle;
    [SerializeField] private LayerMask shadowLayerMask;
    [SerializeField] private Health health;
    [SerializeField] private GameObject blood;
    GameObject model;
    Animator   animator;
    Quaternion groundRotation;

    [SerializeField] private float fireRate = 0.25f;
    [SerializeField] private float weaponReload = 0.5f;
    [SerializeField] private float weaponAmount = 100f;
    [SerializeField] private float weaponStrength = 20f;
    [SerializeField] private float muzzleDelay = 0.1f;
    [SerializeField] private float turretSpeed = 3.0f;
    [SerializeField] private float activationDistance = 2.0f;

    Transform target;
    Vector3 fallbackPosition;
    int stringMagnitudeHash;
    int stringFireHash;
    int stringAliveHash;

    /// <summary>
    /// Time of the most recent Hit; it keeps the enemy engaged for one second afterwards, even
    /// beyond activationDistance.
    /// </summary>
    float lastHit;

    float updateFrequency = 0.25f;
    float distanceToPlayer = Mathf.Infinity;

    void Awake()
    {
        // The parameter names are hashed once so the per-frame Animator calls skip string lookups.
        stringMagnitudeHash = Animator.StringToHash("magnitude");
        stringFireHash = Animator.StringToHash("fire");
        stringAliveHash = Animator.StringToHash("alive");

        navMeshAgent = GetComponent<NavMeshAgent>();
        model = transform.Find("Model").gameObject;
        animator = model.GetComponent<Animator>();
        animator.SetBool(stringFireHash, false);
        animator.SetBool(stringAliveHash, true);
        health = GetComponent<Health>();

        // One projectile system is made per enemy and reused by Shoot for every round; with
        // worldPositionStays false its local position stays (0,0,0), so it sits at the muzzle and
        // moves with it.
        GameObject bullet = Instantiate(projectilePrefab.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
        particleFireSystem = bullet.GetComponent<Particle_Fire_System>();
        particleFireSystem.transform.SetParent(muzzle.transform, false);
    }
    
    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
        // Runs the method named by Strings.Refresh at once and then every updateFrequency seconds
        // (0.25 by default).
        InvokeRepeating(Strings.Refresh, 0.0f, updateFrequency);
        target = null;
        // Out of range until the first Refresh measures the distance.
        distanceToPlayer = Mathf.Infinity;
        // The spawn point becomes the spot Shoot walks back to while reloading.
        fallbackPosition = transform.position;
        blood.SetActive(false);
    
        // Undoes what Kill changed, because a pooled instance can be enabled again after dying.
        animator.enabled = true;
        animator.SetBool(stringAliveHash, true);
        navMeshAgent.enabled = true;
        gameObject.tag = Strings.Enemy;
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
        // Cancels any scheduled Shoot so a despawned enemy stops firing.
        NoShoot();
        CancelInvoke(Strings.Refresh);
    }

    public void ManageUpdate()
    {
        // Engaged only while alive and either within activationDistance on XZ or hit in the last
        // second; for example, lastHit 10.0 keeps it engaged until Time.time reaches 11.0.
        if((distanceToPlayer < activationDistance && health.alive) || (lastHit > Time.time - 1f && health.alive))
        {
            // The destination is set only when a target is first taken, so the agent heads for
            // where the player was at that moment.
            if(target == null)
            {
                shoot = true;
                navMeshAgent.SetDestination(PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position);
                navMeshAgent.isStopped = false;
                target = PhotonNetworkManager.photonNetworkManager.localPlayer.transform;
            }
        }
        else
        {
            shoot = false;
            NoShoot();
            // Only an agent that still wants to move is stopped.
            if(navMeshAgent.desiredVelocity.sqrMagnitude > 0.1f)
                navMeshAgent.isStopped = true;
            target = null;
        }
        
        if(!health.alive)
        {
            // A dead body stays until it is far from the section point on XZ; with maxRadius 5 and
            // cullingOffset 1 it despawns beyond 11 units.
            Vector2 sectionPointXZ = new Vector2 (CustomShaders.sectionPoint.x, CustomShaders.sectionPoint.z);
            Vector2 positionXZ = new Vector2 (transform.position.x, transform.position.z);
            float distance = (sectionPointXZ - positionXZ).magnitude;

            if(distance > (Sphere_Section.sphere_Section.maxRadius*2f) + Sphere_Section.sphere_Section.cullingOffset)
            {
                LeanPool.Despawn(gameObject);
            }
            return;
        }

        if (target == null)
        {
            return;
        }

        // A cloaked target halts both firing and movement but stays the target.
        if(target.tag == Strings.Cloaked)
        {
            shoot = false;
            NoShoot();
            navMeshAgent.isStopped = true;
        }
        else
        {
            navMeshAgent.isStopped = false;
            shoot = true;
        }

        // The repeat starts only when none is running, so Shoot schedules never stack.
        if (!shooting && shoot && health.alive)
        {
            shooting = true;
            InvokeRepeating(Strings.Shoot, 0.0f, fireRate);
        }

        if (target != null && shooting && health.alive)
        {
            // Eases the model toward the target by turretSpeed times deltaTime each frame, about
            // 0.05 at 60 fps with the default 3.
            model.transform.rotation = Quaternion.Lerp(model.transform.rotation, Quaternion.LookRotation(target.position - transform.position), Time.deltaTime * turretSpeed);
        }

        // Within 0.2 units of the player, the enemy deals 300 to its own Health.
        if(distanceToPlayer < 0.2f)
        {
            GetComponent<Health>().Hit(300f);
        }
    }

    public void Kill()
    {
        shoot = false;
        NoShoot();

        // If no ground is found, groundRotation stays identity and the body keeps its rotation.
        groundRotation = Quaternion.identity;
        RaycastHit hit;
        // Casts 2 units down from 1 unit above the pivot, so it finds ground up to 1 unit below
        // the feet.
        if (Physics.Raycast(transform.position + new Vector3(0, 1.0f, 0), -transform.up, out hit, 2f, shadowLayerMask))
        {
            groundRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
            blood.transform.position = hit.point;
        }
        // Multiplying on the right applies the ground tilt in the model's local frame.
        model.transform.rotation = model.transform.rotation * groundRotation;
        blood.SetActive(true);

        navMeshAgent.isStopped = true;
        animator.SetBool(stringAliveHash, false);
        navMeshAgent.enabled = false;
        gameObject.tag = Strings.Untagged;
    }

    private void LateUpdate()
    {
        // Speed drives the movement blend, and the fire flag mirrors whether a Shoot repeat is
        // active.
        animator.SetFloat(stringMagnitudeHash, navMeshAgent.velocity.magnitude);
        if(shooting)
        {
            animator.SetBool(stringFireHash, true);
        }
        else
        {
            animator.SetBool(stringFireHash, false);
        }
    }

    public void Hit(float hitAmount)
    {
        // Only records the time and turns toward the player; hitAmount is not used here.
        lastHit = Time.time;
        if (target == null)
        {
            target = PhotonNetworkManager.photonNetworkManager.localPlayer.transform;
            navMeshAgent.SetDestination(PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position);
        }
    }

    void Shoot()
    {
        if (reloading)
        {
            return;
        }
        // Each call spends one round, so with weaponAmount 100 a full magazine fires 99 shots and
        // the hundredth call starts a reload; ammo starts at 0, so the first call after spawning
        // reloads.
        ammo--;
        if (ammo <= 0)
        {
            reloading = true;
            particleFireSystem.Reload();
            // While reloading, the agent walks back to its spawn point.
            navMeshAgent.SetDestination(fallbackPosition);
            navMeshAgent.isStopped = false;
            Invoke(Strings.Reload, weaponReload);
        }
        else
        {
            muzzle.enabled = true;
            // The muzzle flash is hidden again after muzzleDelay seconds.
            Invoke(Strings.HideMuzzle, muzzleDelay);
            particleFireSystem.Fire(weaponStrength);
        }
    }

    void Reload()
    {
        reloading = false;
        ammo = weaponAmount;
    }

    public void NoShoot()
    {
        shooting = false;
        // Cancels only the repeating Shoot; a pending Reload still runs.
        CancelInvoke(Strings.Shoot);
        muzzle.enabled = false;
    }

    void HideMuzzle()
    {
        muzzle.enabled = false;
    }

    void Refresh()
    {
        if(PhotonNetworkManager.photonNetworkManager.localPlayer != null)
        {
            // The distance ignores height; without a local player the last value is kept.
            distanceToPlayer = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position.x, PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position.z));
        }
    }
}
