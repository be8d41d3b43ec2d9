/*
 * Drives a tank enemy that chases and fires at the local player, cycling shots through several
 * barrels. ManageUpdate, run by ManagedUpdate while the tank is enabled, takes or drops the target
 * based on the XZ distance and the last hit time, and starts or stops a repeating Shoot. A Refresh
 * once a second updates that distance, re-paths toward the target and samples the ground normal.
 * LateUpdate uses that normal to ease the hull model onto the slope. Shoot spends ammo, retreats
 * to the spawn point to reload, and moves the projectile system from muzzle to muzzle.
 */
using UnityEngine;
using UnityEngine.AI;
using Lean;
using static StaticStrings;

public partial class EnemyTank : MonoBehaviour, IManagedUpdated
{
    public NavMeshAgent navMeshAgent;
    public bool shoot = false;
    public float ammo = 0;
    bool reloading = false;
    bool shooting = false;

    [SerializeField] private Transform turret;
    [SerializeField] private AudioSource moveAudio;
    [SerializeField] private Particle_Fire_System projectilePrefab;
    Particle_Fire_System particleFireSystem;
    [SerializeField] private Renderer[] muzzle;
    [SerializeField] private LayerMask shadowLayerMask;
    [SerializeField] private Health health;
    GameObject model;

    Quaternion groundRotation;
    /// <summary>
    /// Index into muzzle of the barrel that fires next.
    /// </summary>
    int barrel;

    [SerializeField] private float fireRate = 0.25f;
    [SerializeField] private float weaponReload = 0.5f;
    [SerializeField] private float weaponAmount = 100f;
    [SerializeField] private float weaponStrength = 20f;
    [SerializeField] private float turretSpeed = 3.0f;
    [SerializeField] private float activationDistance = 2.0f;

    Transform target;
    Vector3 fallbackPosition;
    float lastHit;
    float distanceToPlayer;
    void Awake()
    {
        barrel = 0;
        navMeshAgent = GetComponent<NavMeshAgent>();
        model = transform.Find("Model").gameObject;
        health = GetComponent<Health>();


        GameObject bullet = Instantiate (projectilePrefab.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
        particleFireSystem = bullet.GetComponent<Particle_Fire_System>();
        // The projectile starts at the first muzzle; Shoot moves it to the current barrel before
        // each shot.
        particleFireSystem.transform.SetParent(muzzle[0].transform, false);

        RaycastHit hit;
        // Tilts the model to the ground right away on creation, casting 2 units down from 0.2
        // above the pivot.
        if (Physics.Raycast (transform.position + new Vector3(0, 0.2f, 0), -transform.up, out hit, 2f, shadowLayerMask))
        {
            groundRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
            // With groundRotation on the left, the tilt is applied in world space on top of the
            // tank's heading.
            model.transform.rotation = groundRotation  * transform.rotation;
        }      
    }
    
    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
        // First Refresh after 0.2 s, then once per second.
        InvokeRepeating(Strings.Refresh, 0.2f, 1.0f);
        target = null;
        // Out of range until the first Refresh measures the distance.
        distanceToPlayer = Mathf.Infinity;
        RaycastHit hit;
        // Only updates the target tilt here; LateUpdate eases the model toward it.
        if (Physics.Raycast (transform.position + new Vector3(0, 0.2f, 0), -transform.up, out hit, 1f, shadowLayerMask))
        {
            groundRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
        }
        fallbackPosition = transform.position;
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
        NoShoot();
        CancelInvoke(Strings.Refresh);
    }

    public void ManageUpdate()
    {
        if((distanceToPlayer < activationDistance && health.alive) || (lastHit > Time.time - 1f && health.alive))
        {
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
            // Setting isStopped on an agent that is not on a NavMesh is invalid in Unity, so the
            // call is guarded.
            if(navMeshAgent.isOnNavMesh)
                navMeshAgent.isStopped = true;
            target = null;
        }
        
        if (target == null)
        {
            return;
        }

        // A cloaked target stops firing, but the agent keeps its current path.
        if(target.tag == Strings.Cloaked)
        {
            shoot = false;
            NoShoot();
        }
        else
        {
            shoot = true;
        }

        if (!shooting && shoot && health.alive)
        {
            shooting = true;
            InvokeRepeating(Strings.Shoot, 0.0f, fireRate);
        }
        if (shooting && !shoot)
        {
            NoShoot();
        }
        if (target != null && shooting && health.alive)
        {
            // Aims from a point 0.12 below the turret pivot and eases by turretSpeed times
            // deltaTime each frame.
            turret.transform.rotation = Quaternion.Lerp(turret.transform.rotation, Quaternion.LookRotation(target.position - (turret.transform.position + new Vector3(0f,-0.12f,0f))), Time.deltaTime * turretSpeed);
        }

        if(!health.alive)
        {
            navMeshAgent.isStopped = true;
            shoot = false;
        }
    }

    public void Hit(float hitAmount)
    {
        // Opens a one-second engagement window and, if the tank has no target, heads for the
        // player and arms firing.
        lastHit = Time.time;
        if (target == null)
        {
            target = PhotonNetworkManager.photonNetworkManager.localPlayer.transform;
            navMeshAgent.SetDestination(PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position);
            navMeshAgent.isStopped = false;
            shoot = true;
        }
    }

    void Shoot()
    {
        if (reloading)
        {
            return;
        }
        // One round per call: with weaponAmount 100 a magazine gives 99 shots, and the starting
        // ammo of 0 makes the first call reload.
        ammo--;
        if (ammo <= 0)
        {
            reloading = true;
            particleFireSystem.Reload();
            navMeshAgent.SetDestination(fallbackPosition);
            navMeshAgent.isStopped = false;
            Invoke(Strings.Reload, weaponReload);
        }
        else
        {
            // Moving the projectile to the current barrel makes shots alternate; with two muzzles,
            // barrel goes 0, 1, 0, 1.
            particleFireSystem.transform.SetParent(muzzle[barrel].transform, false);
            particleFireSystem.Fire(weaponStrength);
            muzzle[barrel].enabled = true;

            barrel++;
            if(barrel >= muzzle.Length)
            {
                barrel = 0;
            }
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
        CancelInvoke(Strings.Shoot);
    }

    private void LateUpdate()
    {
        // Eases toward the sampled ground tilt with t equal to deltaTime, so slope changes blend
        // in gradually rather than snapping.
        model.transform.rotation = Quaternion.Lerp(model.transform.rotation, groundRotation * transform.rotation, Time.deltaTime);
        // Engine pitch equals agent speed: 0 when still, 2 at 2 units per second.
        moveAudio.pitch = navMeshAgent.velocity.magnitude;
    }

    void Refresh()
    {
        RaycastHit hit;
        // The ground is sampled again only while the tank moves, since a still tank's slope does
        // not change.
        if(navMeshAgent.velocity.magnitude > 0.0f &&  Physics.Raycast (transform.position + new Vector3(0, 0.2f, 0), -transform.up, out hit, 1f, shadowLayerMask))
        {
            groundRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
        }
        if(PhotonNetworkManager.photonNetworkManager.localPlayer != null)
        {
            distanceToPlayer = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position.x, PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position.z));
        }
        // Re-paths toward the target only while farther than half activationDistance (1 unit by
        // default).
        if(target != null && distanceToPlayer > activationDistance/2f)
        {
            navMeshAgent.SetDestination(target.position);
            navMeshAgent.isStopped = false;
        }
    }
}
