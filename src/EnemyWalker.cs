/*
 * Drives a walking enemy whose turret fires through several muzzles in turn. It registers for both
 * managed updates. ManageUpdate takes or drops the target based on the XZ distance, the last hit
 * time and cloaking, and starts or stops a repeating Shoot; ManageLateUpdate eases the body onto
 * the ground slope and feeds agent motion to the Animator and the engine sound. Refresh runs at
 * the interval Hide_If_Alpha provides and updates the distance and ground tilt, and a trigger
 * collider can also set the target. Kill removes the turret, hands movement to root motion and
 * disables the component.
 */
using UnityEngine;
using UnityEngine.AI;
using Lean;
using static StaticStrings;

public partial class EnemyWalker : MonoBehaviour, IManagedUpdated, IManagedLateUpdated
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
    [SerializeField] private Animator animator;
    GameObject model;
    private Particle_Fire_System[] fireSystem;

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
    [SerializeField] private float activationDistance = 2.5f;

    Transform target;
    Vector3 fallbackPosition;
    float lastHit;
    int stringMagnitudeHash;
    float distanceToPlayer;
    void Awake()
    {
        stringMagnitudeHash = Animator.StringToHash("magnitude");
        barrel = 0;
        navMeshAgent = GetComponent<NavMeshAgent>();
        model = transform.Find("Model").gameObject;
        health = GetComponent<Health>();


        GameObject bullet = Instantiate (projectilePrefab.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
        particleFireSystem = bullet.GetComponent<Particle_Fire_System>();
        // The projectile starts at the first muzzle; Shoot moves it to each barrel in turn.
        particleFireSystem.transform.SetParent(muzzle[0].transform, false);

        RaycastHit hit;
        // Tilts the model to the ground right away, casting 2 units down from 0.2 above the pivot.
        if (Physics.Raycast (transform.position + new Vector3(0, 0.2f, 0), -transform.up, out hit, 2f, shadowLayerMask))
        {
            groundRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
            model.transform.rotation = groundRotation  * transform.rotation;
        }      
    }
    
    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
        // OnDisable undoes both registrations; it also runs when Kill disables the component.
        ManagedUpdate.Instance.RegisterLate(this);
        // First Refresh after 0.3 s, then at the shared refresh interval.
        InvokeRepeating(Strings.Refresh, 0.3f, Hide_If_Alpha.hideIfAlpha.refreshInterval);
        target = null;
        // Out of range until the first Refresh measures the distance.
        distanceToPlayer = Mathf.Infinity;
        RaycastHit hit;
        if (Physics.Raycast (transform.position + new Vector3(0, 0.2f, 0), -transform.up, out hit, 1f, shadowLayerMask))
        {
            groundRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
        }
        fallbackPosition = transform.position;
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
        ManagedUpdate.Instance.UnregisterLate(this);
        NoShoot();
        CancelInvoke(Strings.Refresh);
    }

    public void ManageUpdate()
    {
        // Engaged only while alive and either within activationDistance on XZ or hit in the last
        // second; with the default 2.5, a player 2.4 units away engages.
        if((distanceToPlayer < activationDistance && health.alive) || (lastHit > Time.time - 1f && health.alive))
        {
            if(target == null)
            {
                shoot = true;
                navMeshAgent.SetDestination(PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position);
                navMeshAgent.isStopped = true;
                target = PhotonNetworkManager.photonNetworkManager.localPlayer.transform;
            }
        }
        else
        {
            shoot = false;
            NoShoot();
            navMeshAgent.isStopped = true;
            target = null;
        }
        
        if (target == null)
        {
            return;
        }

        // A cloaked target only stops firing.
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
        // Opens a one-second engagement window; if the walker has no target, it turns to the
        // player and arms firing.
        lastHit = Time.time;
        if (target == null)
        {
            target = PhotonNetworkManager.photonNetworkManager.localPlayer.transform;
            navMeshAgent.SetDestination(PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position);
            navMeshAgent.Resume();
            shoot = true;
        }
    }

    public void Kill()
    {
        // Destroy takes effect at the end of the frame, and the turret does not come back on this
        // instance.
        Destroy(turret.gameObject);
        moveAudio.Stop();
        navMeshAgent.isStopped = true;
        // Root motion lets the death animation move the body once the agent is off.
        animator.applyRootMotion = true;
        animator.SetBool("alive", false);
        // Rotation is saved before the agent is disabled and restored after, so the body keeps the
        // facing it had.
        Quaternion rot = transform.rotation;
        navMeshAgent.enabled = false;
        transform.rotation = rot;
        // Disabling the component runs OnDisable, which unregisters both updates and cancels Shoot
        // and Refresh.
        enabled = false;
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
            // Moving the projectile to the current barrel makes shots alternate; with three
            // muzzles, barrel goes 0, 1, 2, 0.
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

    private void OnTriggerEnter(Collider other)
    {
        // A Player tag always starts pursuit; a Cloaked tag starts it only while the component is
        // enabled.
        if (other.tag == Strings.Player || (other.tag == Strings.Cloaked && enabled == true))
        {
            // The destination is set once, at the collider's position on entry.
            navMeshAgent.SetDestination(other.transform.position);
            target = other.transform;
            navMeshAgent.isStopped = false;
        }
    }

    public void ManageLateUpdate()
    {
        model.transform.rotation = Quaternion.Lerp(model.transform.rotation, groundRotation * transform.rotation, Time.deltaTime);
        // Pitch is speed as a fraction of agent.speed, so moving at 1.5 with speed 3 gives 0.5.
        moveAudio.pitch = navMeshAgent.velocity.magnitude/navMeshAgent.speed;
        animator.SetFloat(stringMagnitudeHash, navMeshAgent.velocity.magnitude);
        // desiredVelocity is in world space, so h takes its world z and v its world x.
        float h = navMeshAgent.desiredVelocity.z;
        float v = navMeshAgent.desiredVelocity.x;
        animator.SetFloat("h", h);
        animator.SetFloat("v", v);
    }

    void Refresh()
    {
        RaycastHit hit;
        // The ground is sampled again only while moving.
        if(navMeshAgent.velocity.magnitude > 0.0f &&  Physics.Raycast (transform.position + new Vector3(0, 0.2f, 0), -transform.up, out hit, 1f, shadowLayerMask))
        {
            groundRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
        }
        if(PhotonNetworkManager.photonNetworkManager.localPlayer != null)
        {
            // The distance ignores height; without a local player the last value is kept.
            distanceToPlayer = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position.x, PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position.z));
        }
    }
}
