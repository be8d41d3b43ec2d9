/*
 * Drives an AI mech on the navmesh. The master client chases a Player-tagged target that is inside
 * its trigger sphere and in line of sight, and otherwise sends the mech back to its spawn point.
 * Every client fires locally from the synced shoot flag. Shoot runs on a repeating invoke at the
 * spec's fire rate, cycling barrels and counting ammo down to a timed Reload, while NoShoot
 * cancels it and restores drive speed. FixedUpdate measures speed for the animator, and RPCs
 * switch the mech between dead and alive on all clients.
 */
using UnityEngine;

public partial class MechEnemyController : Photon.PunBehaviour,IManagedUpdated,IManagedLateUpdated
{
    UnityEngine.AI.NavMeshAgent navMeshAgent;
    [SerializeField]
    float rotationSpeed = 1f;
    [SerializeField]
    Vector2 moveInput;

    Vector3 moveDirection;
    float moveSpeed = 1f;

    Vector3 moveDirectionScaled;
    Vector2 lookInput;
    Vector3 lookDirection;
    public int playerID;
    [SerializeField]
    AudioSource shootAudio;
    [SerializeField]
    AudioSource moveAudio;
    [SerializeField]
    Player_SyncHealth playerSyncHealth;
    [SerializeField]
    GameObject shield;
    GameObject currentTarget;

    CapsuleCollider capsuleCollider;
    public Transform playerRotationPoint;
    public bool shoot;
    public float ammo;
    bool reloading;
    bool shooting;

    [SerializeField]
    LayerMask layerMask;
    public int currentBarrel;
    [SerializeField]
    Transform lookDirectionTransform;
    public Quaternion headRotation = Quaternion.identity;
    Vector3 clientPlayerRotation;
    Vector3 clientTurretRotation;
    Vector3 previousPosition;
    public float velocity;

    public MechCharacterStats mechCharacterStats;
    
    Quaternion playerRotation;
    float range;
    [SerializeField]
    Vector3 rayCastOffset;
    Vector3 startPosition;
    Vector3 nextPosition;

    public void enablePlayer() {
        // PhotonTargets.All runs the RPC on this client as well, so every copy changes state
        // together.
        photonView.RPC("enableClientPlayer",PhotonTargets.All);
    }

    public void disablePlayer() {
        photonView.RPC("disableClientPlayer",PhotonTargets.All);
    }

    [PunRPC]
    void enableClientPlayer() {
        playerSyncHealth.ResetHealth();
        navMeshAgent.enabled = true;
        capsuleCollider.enabled = true;
        mechCharacterStats.characterSpec.animator.SetBool("Alive",true);
        // Setting enabled fires OnEnable or OnDisable, which add or remove this object with the
        // dispatcher.
        enabled = true;
    }

    [PunRPC]
    void disableClientPlayer() {
        capsuleCollider.enabled = false;
        navMeshAgent.enabled = false;
        mechCharacterStats.characterSpec.animator.SetBool("Alive",false);
        mechCharacterStats.characterSpec.animator.SetFloat("Magnitude",0);
        NoShoot();
        enabled = false;
    }

    void DisableShield() {
        shield.SetActive(false);
    }

    void OnEnable() 
    {
        ManagedUpdate.Instance.Register(this);
        ManagedUpdate.Instance.RegisterLate(this);
        shield.SetActive(true);
        // The shield is shown for three seconds after each enable, then DisableShield hides it.
        Invoke("DisableShield",3);
    }

    void OnDisable() 
    {
        ManagedUpdate.Instance.Unregister(this);
        ManagedUpdate.Instance.UnregisterLate(this);
    }

    void Awake()
    {
        startPosition = transform.position;
        // Detection radius in world units is the trigger sphere's radius times the x scale, and it
        // is used as the raycast length.
        range = gameObject.GetComponent<SphereCollider>().radius * transform.localScale.x;
        navMeshAgent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
        playerSyncHealth = gameObject.GetComponent<Player_SyncHealth>();
        playerRotationPoint = transform.Find("PlayerRotation");
        mechCharacterStats = gameObject.GetComponent<MechCharacterStats>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        // moveSpeed starts at the drive speed and becomes the walk speed while shooting. It is
        // also the divisor for the normalised velocity.
        moveSpeed = mechCharacterStats.characterSpec.driveSpeed;
    }

    public void ManageUpdate()
    {
        // Reacts to changes in shoot. Starting fire begins the repeating Shoot invoke with no
        // delay, and shoot clearing calls NoShoot. The shooting flag itself is set by Shoot.
        if (!shooting && shoot)
        {
            moveSpeed = mechCharacterStats.characterSpec.walkSpeed;
            InvokeRepeating("Shoot",0,mechCharacterStats.characterSpec.fireRate);

        }
        if (shooting && !shoot)
        {
            moveSpeed = mechCharacterStats.characterSpec.driveSpeed;
            NoShoot();
        } 
    }

    void Shoot()
    {
        shooting = true;
        // While reloading, the invoke keeps running but only keeps shooting true.
        if (reloading)
        {
            return;
        }

        // With weaponAmount 5, the fifth shot brings ammo to 0. That shot still fires and
        // schedules Reload after weaponReload seconds.
        ammo -= 1;
        if (ammo <= 0)
        {
            reloading = true;
            Invoke("Reload",mechCharacterStats.characterSpec.weaponReload);
        }

        navMeshAgent.speed = mechCharacterStats.characterSpec.walkSpeed * transform.localScale.x;

        shootAudio.Play();

        // The index advances before use, so after NoShoot resets it to 0 the first shot comes from
        // barrel 1 when there are several. With one barrel it stays at 0. Activated barrels stay
        // active until NoShoot hides them all.
        currentBarrel ++;
        if ( currentBarrel >= mechCharacterStats.characterSpec.barrelPosition.Length)
        {
            currentBarrel = 0;
        }

        mechCharacterStats.characterSpec.barrelPosition[currentBarrel].gameObject.SetActive(true);
    }

    void Reload()
    {
        reloading = false;
        navMeshAgent.speed = mechCharacterStats.characterSpec.driveSpeed * transform.localScale.x;
        // Ammo refills to the spec's amount, and firing resumes on the next invoke if shoot is
        // still set.
        ammo = mechCharacterStats.characterSpec.weaponAmount;
    }

    public void NoShoot()
    {
        navMeshAgent.speed = mechCharacterStats.characterSpec.driveSpeed * transform.localScale.x;
        shooting = false;
        currentBarrel = 0;
        CancelInvoke("Shoot");
        for (int i =0; i < mechCharacterStats.characterSpec.barrelPosition.Length; i++)
        {
            mechCharacterStats.characterSpec.barrelPosition[i].gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Speed is taken from the position change since the last physics step, divided by the
        // scaled move speed. For example, 2 units/s with moveSpeed 4 and scale 1 gives 0.5 for the
        // animator's Magnitude.
        velocity = ((transform.position - previousPosition) / Time.deltaTime).magnitude;
        velocity = velocity / (moveSpeed * transform.localScale.x);
        previousPosition = transform.position;
    }

    public void ManageLateUpdate()
    {
        if (mechCharacterStats.characterSpec.animator != null)
        {
            // Magnitude eases toward velocity at deltaTime*10 per frame, which smooths sudden
            // jumps.
            mechCharacterStats.characterSpec.animator.SetFloat("Magnitude", Mathf.Lerp(mechCharacterStats.characterSpec.animator.GetFloat("Magnitude"), velocity, Time.deltaTime * 10) );
            mechCharacterStats.characterSpec.animator.SetBool("Shooting", shooting);
            mechCharacterStats.characterSpec.animator.SetBool("Alive",playerSyncHealth.alive);
        }

        // Only the master client steers and decides shoot. Other clients receive shoot and
        // reloading through OnPhotonSerializeView.
        if (PhotonNetwork.isMasterClient)
        {
            if (currentTarget != null && playerSyncHealth.alive) {
                Vector3 direction = (currentTarget.transform.position - (transform.position + rayCastOffset));
                RaycastHit hit;
                // The ray runs from the offset origin toward the target, up to range, against
                // layerMask. A Player-tagged first hit while not reloading means chase and shoot,
                // and any other hit sends the mech home. No hit at all drops the target.
                if ( Physics.Raycast(transform.position + rayCastOffset,direction,out hit,range, layerMask ) ) {
                    if (hit.collider.tag == "Player" && !reloading) {
                        ChasePlayer();
                        shoot = true;
                    } else {
                        ReturnToOrigin();
                        shoot = false;
                    }
                } else {
                    shoot = false;
                    currentTarget = null;
                }
                
            } else {
                shoot = false;
                currentTarget = null;
            }
            
            // Reached after either branch above that cleared the target.
            if (currentTarget == null) {
                ReturnToOrigin();
            }

            // A dead mech's agent is halted, and a live one's is released.
            if (playerSyncHealth.alive) navMeshAgent.isStopped = false;
            else navMeshAgent.isStopped = true;
        }
        // The turret copies lookDirectionTransform in every late update, on every client.
        mechCharacterStats.characterSpec.turretRotation.rotation = lookDirectionTransform.rotation;
    }

    void ChasePlayer() {
        Vector3 direction = (currentTarget.transform.position - transform.position).normalized;
        // Rotation eases toward the target by rotationSpeed*deltaTime each frame.
        lookDirectionTransform.rotation = Quaternion.Lerp(lookDirectionTransform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * rotationSpeed);
        // When chasing, the agent stops one unit short of the player. ReturnToOrigin uses zero, so
        // the mech ends exactly on its spawn point.
        navMeshAgent.stoppingDistance = 1f;
        navMeshAgent.SetDestination(currentTarget.transform.position);
    }

    void ReturnToOrigin() {
        navMeshAgent.stoppingDistance = 0;
        navMeshAgent.SetDestination(startPosition);
    }

    public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
    {
        // Write and read order must match: reloading first, then shoot.
        if (stream.isWriting)
        {
            stream.SendNext(reloading);
            stream.SendNext(shoot);
        } else {
            reloading = (bool)stream.ReceiveNext();
            shoot = (bool)stream.ReceiveNext();
        }
    }

    void OnTriggerStay(Collider other) { 
        // The target is set to the Player-tagged collider that most recently reported staying
        // inside. A player leaving clears it, and OnTriggerStay sets it again on the next physics
        // step for any player still inside.
        if (other.tag == "Player") {
            currentTarget = other.gameObject;
        }
    }

    void OnTriggerExit (Collider other) {
        if (other.tag == "Player") {
            currentTarget = null;
        }
    }
}
