/*
 * Runs a networked mech: the owning client reads virtual joystick input on each managed update,
 * locks onto the nearest visible enemy, decides whether to fire, moves the NavMeshAgent and
 * triggers its special ability through Photon RPCs, so every client plays the same effect.
 * enablePlayer and disablePlayer broadcast RPCs that reset health, materials, UI and animator on
 * all clients, and online they delay showing or hiding the model with Invoke. Firing is a
 * repeating Invoke of Shoot that starts and stops as the shoot flag changes; OnPhotonSerializeView
 * syncs that flag and reloading, so remote copies fire too. FixedUpdate measures speed, and
 * ManageLateUpdate turns it into wheel spin, animator values, turret and gun aim, and the cloak's
 * look.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Photon;

public partial class MechPlayerController : PunBehaviour, IManagedUpdated, IManagedLateUpdated
{
    /// <summary>
    /// Static, so all instances share it; each Awake overwrites it with the position of the last
    /// mech to wake.
    /// </summary>
    private static Vector3 startPosition;

    private UnityEngine.AI.NavMeshAgent navMeshAgent;
    [SerializeField]
    private Vector2 moveInput;
    private Vector3 moveDirection;
    private Vector3 moveDirectionScaled;
    private Vector2 lookInput;
    private Vector3 lookDirection;
    public int playerID;
    public string playerName;

    /// <summary>
    /// Written straight into the y of moveDirectionScaled each frame, not scaled by deltaTime, so
    /// every NavMeshAgent.Move gets the same downward offset.
    /// </summary>
    private float gravity = -0.9f;

    [SerializeField]
    private float rotationSpeed = 10f;
    [SerializeField] private Material redMaterial;
    [SerializeField] private Material blueMaterial;
    [SerializeField] private Material normalMaterial;
    [SerializeField] private Material cloakMaterial;
    [SerializeField] private Renderer[] ChangeMaterialMultiplayer;
    [SerializeField] private GameObject redIndicator, UI, shield, mechShield, missileLarge;
    [SerializeField]
    private AudioSource moveAudio;

    [SerializeField]
    private Image ammoValue;
    [SerializeField]
    private Image ammoReload;
    private Player_SyncHealth playerSyncHealth;
    private Collider capsuleCollider;
    [SerializeField]
    private float uiMinSize;
    [SerializeField]
    private float uiMaxSize = 1f;

    /// <summary>
    /// Switched between driveSpeed (not firing) and walkSpeed (firing) in ManageUpdate, and divides
    /// the measured speed in FixedUpdate. It stays 1 until enableClientPlayer sets it.
    /// </summary>
    private float moveSpeed = 1f;

    public Transform playerRotationPoint;
    public bool shoot;
    /// <summary>
    /// Lowered by one on each Shoot call; at zero or below a reload starts, and Reload refills it
    /// to weaponAmount.
    /// </summary>
    public float ammo;
    private bool reloading = false;
    private bool shooting = false;
    /// <summary>
    /// Index into barrelPosition and barrelMesh; it is advanced before each shot and wraps to 0.
    /// </summary>
    public int currentBarrel;
    private Transform cameraDirection;
    [SerializeField]
    private Transform lookDirectionTransform;

    private Vector3 clientPlayerRotation;
    private Vector3 clientTurretRotation;

    private Vector3 previousPosition;
    public float velocity;
    public MechCharacterStats mechCharacterStats;
    private Quaternion playerRotation;

    [SerializeField]
    private LayerMask shadowLayerMask;
    [SerializeField]
    private LayerMask aimLayerMask;
    private ShadowTrigger shadowTrigger;
    public Quaternion groundRotation;

    [SerializeField]
    private Image aimIcon;
    [SerializeField]
    private Color aimOffColor;
    [SerializeField]
    private Color aimOnColor;
    public LockIcon lockIcon;
    [SerializeField]
    private Image missileIcon;

    /// <summary>
    /// Charges of the special ability, refilled to 3 by ResetMissiles; SecondaryWeaponUIUpdate only
    /// draws the values 3, 2, 1 and 0.
    /// </summary>
    public float secondaryWeapon = 3f;
    [SerializeField]
    private float missilePower = 100f;
    [SerializeField]
    private float missileRange = 2f;
    [SerializeField]
    private LayerMask missileMask;
    private Collider currentLockTarget;

    private float lastFireTime;
    private float secondaryWeaponTime;

    public bool cloaked;
    [SerializeField]
    private Image secondaryPower;

    public bool shielded;

    [SerializeField]
    private AudioSource effectsAudio;

    [SerializeField]
    private AudioClip audioFadeIn;
    [SerializeField]
    private AudioClip audioFadeOut;

    private PhotonTransformView photonTransformView;


    /// <summary>
    /// Tag put back when the cloak visuals end; Awake sets it to "Enemy" on remote copies.
    /// </summary>
    private string myTag = "Player";

    /// <summary>
    /// Running wheel angle in degrees, used as the X Euler angle of every wheel; it falls as the
    /// mech moves.
    /// </summary>
    private float distanceTravelled = 0;
    /// <summary>
    /// Whether the cloak visuals are applied now, so ManageLateUpdate swaps tags and materials only
    /// when the state changes, not on every frame.
    /// </summary>
    private bool cloakActivated;

    /// <summary>
    /// Drive the secondaryPower bar; Cloak and ShieldUse zero timeRemaining before starting a new
    /// countdown, which waits one frame before setting it again.
    /// </summary>
    private float maxTime;
    private float timeRemaining;

    private int stringMagnitudeHash;
    private int stringFireHash;
    private int stringAliveHash;
    /// <summary>
    /// Gates ManageLateUpdate; true once the model is shown, false on disable.
    /// </summary>
    private bool active;

    /// <summary>
    /// Called on the owner: it starts the local coroutine that reveals the aim icon and broadcasts
    /// enableClientPlayer to all clients, this one included.
    /// </summary>
    public void enablePlayer()
    {
        StartCoroutine(WaitForFirstInput());
        photonView.RPC("enableClientPlayer", PhotonTargets.All);
    }

    public void disablePlayer()
    {

        photonView.RPC("disableClientPlayer", PhotonTargets.All);
    }

    /// <summary>
    /// Runs on every client. Online, remote copies get the red material and indicator and the owner
    /// gets blue; offline the material is left as is. Missile charges are refilled unless
    /// currentLevel is 20. Offline the mech turns on at once; online the model stays hidden for 0.5
    /// s and then EnableMutliPlayer turns it on. The shield is shown, and the method named by
    /// StaticStrings.Strings.DisableShield is invoked 3 s later.
    /// </summary>
    [PunRPC]
    private void enableClientPlayer()
    {
        distanceTravelled = 0;
        if (!PhotonNetwork.offlineMode)
        {
            if (photonView.owner != PhotonNetwork.player)
            {
                normalMaterial = redMaterial;
                redIndicator.SetActive(true);
            }
            else
            {
                normalMaterial = blueMaterial;
            }
            PlayerMaterial(normalMaterial);
        }
        lockIcon.SetTarget(null);
        if (PhotonNetworkManager.photonNetworkManager.currentLevel != 20)
        {
            ResetMissiles();
        }
        // Clears any old heading so each respawn starts facing world forward.
        playerRotationPoint.rotation = Quaternion.identity;
        navMeshAgent.enabled = true;
        PhotonNetworkManager.photonNetworkManager.localPlayerAlive = true;
        if (PhotonNetwork.offlineMode)
        {
            playerSyncHealth.ResetHealth();
            enabled = true;
            UI.SetActive(true);
            playerRotationPoint.gameObject.SetActive(true);
            active = true;
            mechCharacterStats.characterSpec.animator.SetBool(stringAliveHash, true);
            mechCharacterStats.characterSpec.animator.SetFloat(stringMagnitudeHash, 0);
        }
        else
        {
            playerRotationPoint.gameObject.SetActive(false);
            Invoke("EnableMutliPlayer", 0.5f);
        }
        shield.SetActive(true);
        moveSpeed = mechCharacterStats.characterSpec.driveSpeed;
        Invoke(StaticStrings.Strings.DisableShield, 3f);
    }
    /// <summary>
    /// Runs on every client. It ends firing, cloak and shield so their pending invokes and visuals
    /// don't carry into the next spawn. It disables this component, which stops the managed updates
    /// through OnDisable, and the agent. Online the model stays visible for one more second before
    /// DisableMultiPlayer hides it.
    /// </summary>
    [PunRPC]
    private void disableClientPlayer()
    {
        active = false;
        UI.SetActive(false);
        aimIcon.enabled = false;
        lockIcon.SetTarget(null);
        redIndicator.SetActive(false);
        // Animator values are only set while the model object is active.
        if (playerRotationPoint.gameObject.activeSelf)
        {
            mechCharacterStats.characterSpec.animator.SetBool(stringAliveHash, false);
            mechCharacterStats.characterSpec.animator.SetFloat(stringMagnitudeHash, 0);
        }
        // NoShoot indexes barrelMesh over the length of barrelPosition, so it is skipped when the
        // spec has no barrel meshes.
        if (mechCharacterStats.characterSpec.barrelMesh.Length > 0)
        {
            NoShoot();
        }
        if (cloaked)
        {
            UnCloak();
        }
        if (shielded)
        {
            ShieldHide();
        }
        shield.SetActive(false);
        enabled = false;
        navMeshAgent.enabled = false;
        if (!PhotonNetwork.offlineMode)
        {
            Invoke("DisableMultiPlayer", 1);
        }
    }

    private void DisableMultiPlayer()
    {
        playerRotationPoint.gameObject.SetActive(false);
        active = false;
    }

    private void EnableMutliPlayer()
    {
        playerSyncHealth.ResetHealth();
        enabled = true;
        UI.SetActive(true);
        playerRotationPoint.gameObject.SetActive(true);
        active = true;
        mechCharacterStats.characterSpec.animator.SetBool(stringAliveHash, true);
        mechCharacterStats.characterSpec.animator.SetFloat(stringMagnitudeHash, 0);
    }

    private void DisableShield()
    {
        shield.SetActive(false);
    }

    /// <summary>
    /// Update registration follows the component's enabled state, so setting enabled = false stops
    /// both ManageUpdate and ManageLateUpdate.
    /// </summary>
    void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
        ManagedUpdate.Instance.RegisterLate(this);
    }

    void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
        ManagedUpdate.Instance.UnregisterLate(this);
    }

    /// <summary>
    /// Caches animator hashes and components. A remote copy is tagged "Enemy" and put on layer 18,
    /// so this client's FindGameObjectsWithTag("Enemy") finds it. The owner's copy turns off
    /// Hide_If_Alpha_Character, shows the ammo and missile UI and binds the "CAMERA" object to
    /// follow it. cameraDirection is only set on the owner, which is why input is only read when
    /// photonView.isMine.
    /// </summary>
    void Awake()
    {
        stringMagnitudeHash = Animator.StringToHash("Magnitude");
        stringFireHash = Animator.StringToHash("Shooting");
        stringAliveHash = Animator.StringToHash("Alive");
        startPosition = transform.position;

        navMeshAgent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
        playerSyncHealth = gameObject.GetComponent<Player_SyncHealth>();
        mechCharacterStats = gameObject.GetComponent<MechCharacterStats>();

        capsuleCollider = GetComponent<Collider>();
        aimIcon.gameObject.SetActive(false);
        ammoValue.gameObject.SetActive(false);
        missileIcon.gameObject.SetActive(false);
        if (!photonView.isMine)
        {
            myTag = "Enemy";
            gameObject.tag = myTag;
            gameObject.layer = 18;
        }
        else
        {
            GetComponent<Hide_If_Alpha_Character>().enabled = false;
            myTag = "Player";
            gameObject.tag = myTag;
            ammoValue.gameObject.SetActive(true);
            missileIcon.gameObject.SetActive(true);
            navMeshAgent.enabled = false;
            playerRotationPoint.gameObject.SetActive(false);
            cameraDirection = GameObject.Find("CAMERA").transform;
            cameraDirection.gameObject.GetComponent<GameCameraRigTrack>().target = gameObject.transform;
            cameraDirection.gameObject.GetComponent<GameCameraRigTrack>().player = this;
        }
    }

    /// <summary>
    /// The movement sound starts at pitch 0 and later eases toward velocity. The owner broadcasts
    /// its ID and name when online and connected, then calls disablePlayer, so the mech starts
    /// hidden until enablePlayer.
    /// </summary>
    void Start()
    {
        photonTransformView = GetComponent<PhotonTransformView>();
        groundRotation = Quaternion.identity;
        moveAudio.clip = mechCharacterStats.characterSpec.drivingSound;
        velocity = 0;
        previousPosition = transform.position;
        moveAudio.Play();
        moveAudio.pitch = 0;

        if (photonView.isMine)
        {
            playerID = PhotonNetwork.player.ID;
            playerName = PhotonNetwork.player.NickName;
            if (!PhotonNetwork.offlineMode)
            {
                if (PhotonNetwork.connected)
                {
                    photonView.RPC("SetPlayerId", PhotonTargets.All, playerID, playerName);
                }
            }
            disablePlayer();
        }
    }

    /// <summary>
    /// Fills the manager's arrays indexed by the Photon player ID, so that ID must lie within their
    /// bounds.
    /// </summary>
    [PunRPC]
    private void SetPlayerId(int id, string name)
    {
        playerID = id;
        PhotonNetworkManager.photonNetworkManager.playerGameobjects[playerID] = this.gameObject;
        PhotonNetworkManager.photonNetworkManager.playerNames[playerID] = name;
    }

    /// <summary>
    /// Clears the entries that SetPlayerId filled for this playerID.
    /// </summary>
    [PunRPC]
    private void ClearPlayerId()
    {
        PhotonNetworkManager.photonNetworkManager.playerGameobjects[playerID] = null;
        PhotonNetworkManager.photonNetworkManager.playerNames[playerID] = string.Empty;
    }

    public void ResetMissiles()
    {
        secondaryWeapon = 3;
        SecondaryWeaponUIUpdate();
    }

    /// <summary>
    /// Checks once per frame and shows the aim icon once Sphere_Section's lerp passes 0.5; it ends
    /// as soon as the icon is active, at once if it already was.
    /// </summary>
    private IEnumerator WaitForFirstInput()
    {
        while (!aimIcon.gameObject.activeSelf)
        {
            if (Sphere_Section.sphere_Section.lerp > 0.5f)
            {
                aimIcon.gameObject.SetActive(true);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Owner only. ShieldHide first cancels any pending hide, then ShieldUse starts a full new
    /// duration; no charge is spent here.
    /// </summary>
    public void EnableShield()
    {
        if (photonView.isMine)
        {
            photonView.RPC(StaticStrings.Strings.ShieldHide, PhotonTargets.All);
            photonView.RPC(StaticStrings.Strings.ShieldUse, PhotonTargets.All);
        }
    }
    public void EnableCloak()
    {
        if (photonView.isMine)
        {
            photonView.RPC(StaticStrings.Strings.Cloak, PhotonTargets.All);
        }
    }

    /// <summary>
    /// Keeps the candidate with the smallest squared distance among those on a missileMask layer
    /// with an enabled Collider whose bounds touch the frustum of AimFrustumTouch.frustumCamera;
    /// returns null when none pass. For example, visible enemies at distances 3 and 5 give the one
    /// at 3, but if that one is off screen the one at 5 wins.
    /// </summary>
    GameObject GetClosestEnemy(GameObject[] enemies)
    {
        GameObject bestTarget = null;
        float closestDistanceSqr = Mathf.Infinity;
        Vector3 currentPosition = transform.position;
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(AimFrustumTouch.frustumCamera);
        foreach (GameObject potentialTarget in enemies)
        {
            Vector3 directionToTarget = potentialTarget.transform.position - currentPosition;
            float dSqrToTarget = directionToTarget.sqrMagnitude;
            // Any failed test skips the candidate; the distance test comes before the frustum
            // test, so farther candidates skip the plane test.
            if (!((1 << potentialTarget.layer & missileMask) != 0 && potentialTarget.GetComponent<Collider>() != null && dSqrToTarget < closestDistanceSqr && GeometryUtility.TestPlanesAABB(planes, potentialTarget.GetComponent<Collider>().bounds) && potentialTarget.GetComponent<Collider>().enabled))
                continue;
            closestDistanceSqr = dSqrToTarget;
            bestTarget = potentialTarget;
        }

        return bestTarget;
    }

    /// <summary>
    /// Runs only on the owner, once per ManageUpdate, and writes lookDirection, shoot, moveInput,
    /// moveDirection and moveDirectionScaled for later use.
    /// </summary>
    private void MOBILEInput()
    {
        aimIcon.enabled = false;
        // 0.1 dead zone on the right stick; below it lookDirection keeps its last value.
        if (new Vector3(CnControls.CnInputManager.GetAxis("HorizontalR"), 0f, CnControls.CnInputManager.GetAxis("VerticalR")).magnitude > 0.1f)
        {
            lookDirection = new Vector3(CnControls.CnInputManager.GetAxis("HorizontalR"), 0, CnControls.CnInputManager.GetAxis("VerticalR"));
            lookDirection = cameraDirection.TransformDirection(lookDirection);
        }
        // The result is an empty array when nothing has the tag, and then GetClosestEnemy returns
        // null and the lock is cleared.
        var enemies = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemies != null)
        {
            GameObject closestEnemy = GetClosestEnemy(enemies);
            if (closestEnemy != null)
            {
                lockIcon.SetTarget(closestEnemy.GetComponent<Collider>());
            }
            else
            {
                lockIcon.SetTarget(null);
            }
        }
        else
        {
            lockIcon.SetTarget(null);
        }
        // A locked target overrides stick aim: the turret aims from the rotation point to a spot
        // 0.1 below the lock icon.
        if (lockIcon.currentTarget != null)
        {
            lookDirection = (lockIcon.transform.position - new Vector3(0, 0.1f, 0)) - playerRotationPoint.position;
        }
        //FIRE GUN
        if (AimOptionEnableDisable.aimOption)
        {
            if (!CnControls.CnInputManager.GetButton("ButtonR") && lockIcon.currentTarget != null)
            {
                RaycastHit hit;
                if (Physics.Raycast(mechCharacterStats.characterSpec.turretRotation.position, lookDirection, out hit, 5f, aimLayerMask))
                {
                    if (hit.collider.tag == StaticStrings.Strings.Enemy)
                    {
                        shoot = true;
                    }
                    else
                    {
                        shoot = false;
                    }
                }
                else
                {
                    shoot = false;
                }
            }
            else
            {
                shoot = false;
            }
        }
        else
        {
            if (CnControls.CnInputManager.GetButton("ButtonR") && lockIcon.currentTarget != null)
            {
                RaycastHit hit;
                if (Physics.Raycast(mechCharacterStats.characterSpec.turretRotation.position, lookDirection, out hit, 5f, aimLayerMask))
                {
                    if (hit.collider.tag == StaticStrings.Strings.Enemy)
                    {
                        shoot = true;
                    }
                    else
                    {
                        shoot = false;
                    }
                }
                else
                {
                    shoot = false;
                }
            }
            else
            {
                shoot = false;
            }
        }
        //MOVE PLAYER
        moveInput = new Vector3(CnControls.CnInputManager.GetAxis("HorizontalL"), CnControls.CnInputManager.GetAxis("VerticalL"), 0f);
        moveDirection = new Vector3(moveInput.x, 0, moveInput.y);
        moveDirection = cameraDirection.TransformDirection(moveDirection);

        // Sends the unscaled camera-relative direction, with speed 10, to PhotonTransformView so
        // remote copies can extrapolate.
        photonTransformView.SetSynchronizedValues(moveDirection, 10f);
        // Per-frame step: a unit direction with moveSpeed 2, scale 0.5 and deltaTime 0.02 moves
        // 0.02 units.
        moveDirectionScaled = moveDirection * moveSpeed * transform.localScale.x * Time.deltaTime;
        moveDirectionScaled.y = gravity;
        // Shield and cloak only fire when not already active, spend a charge here and broadcast;
        // the cloak also needs the gun idle.
        if (mechCharacterStats.characterSpec.special == Character_Spec.Power.Shield)
        {
            if (!shielded && CnControls.CnInputManager.GetButton("Special"))
            {
                if (secondaryWeapon > 0)
                {
                    photonView.RPC("ShieldUse", PhotonTargets.All);
                    secondaryWeapon--;
                    SecondaryWeaponUIUpdate();
                }
            }
        }

        if (mechCharacterStats.characterSpec.special == Character_Spec.Power.Cloak)
        {
            if (!cloaked && CnControls.CnInputManager.GetButton("Special"))
            {
                if (secondaryWeapon > 0 && !shooting)
                {
                    photonView.RPC("Cloak", PhotonTargets.All);
                    secondaryWeapon--;
                    SecondaryWeaponUIUpdate();
                }
            }
        }

        // The mortar charge is spent inside ShootMissiles on every client; clearing the lock stops
        // a held button from firing again until a new lock.
        if (mechCharacterStats.characterSpec.special == Character_Spec.Power.Mortars)
        {
            if (CnControls.CnInputManager.GetButton("Special"))
            {
                if (secondaryWeapon > 0 && lockIcon.locked == true)
                {
                    photonView.RPC("ShootMissiles", PhotonTargets.All, lockIcon.transform.position);
                    lockIcon.SetTarget(null);
                }
            }
        }
        // Setting ammo to 0 makes Shoot drop it below zero and start a reload at once; if a reload
        // is already running, Shoot returns and ammo stays 0 until Reload refills it.
        if (CnControls.CnInputManager.GetButtonDown("Reload"))
        {
            ammo = 0;
            Shoot();
        }
    }
    private void GetInputs()
    {
        MOBILEInput();
    }

    /// <summary>
    /// Runs on every client where the component is enabled. Since shoot is synced, changes in it
    /// start or stop the repeating Shoot everywhere, switching to walk speed and sound when firing
    /// starts and back to drive speed and sound when it stops. Input and movement only run on the
    /// owner and while Time.timeScale is above 0.1.
    /// </summary>
    public void ManageUpdate()
    {
        if (shooting == false && shoot == true)
        {
            moveSpeed = mechCharacterStats.characterSpec.walkSpeed;
            moveAudio.clip = mechCharacterStats.characterSpec.walkingSound;
            moveAudio.Play();
            shooting = true;
            InvokeRepeating(StaticStrings.Strings.Shoot, 0, mechCharacterStats.characterSpec.fireRate);
        }

        if (shooting == true && shoot == false)
        {
            moveSpeed = mechCharacterStats.characterSpec.driveSpeed;
            moveAudio.clip = mechCharacterStats.characterSpec.drivingSound;
            moveAudio.Play();
            NoShoot();
        }

        if (photonView.isMine && Time.timeScale > 0.1f)
        {
            GetInputs();
            if (ammoReload.enabled)
            {
                // The reload ring eases toward 0.7 full, not 1, while reloading.
                ammoReload.fillAmount = Mathf.Lerp(ammoReload.fillAmount, 0.7f, Time.deltaTime);
            }
            navMeshAgent.Move(moveDirectionScaled);
        }
        UpdateAmmo();
    }

    /// <summary>
    /// Runs on every client. The target is lowered by 0.5 and three missiles leave the turret,
    /// turned 0, +10 and -10 degrees about a local axis. The charge is taken here on every client
    /// so counts stay equal; the depleted sound is not limited to the owner.
    /// </summary>
    [PunRPC]
    private void ShootMissiles(Vector3 missileTarget)
    {
        missileTarget -= new Vector3(0, 0.5f, 0);
        LaunchMissile(mechCharacterStats.characterSpec.turretRotation.position, mechCharacterStats.characterSpec.turretRotation.rotation * Quaternion.LookRotation(Vector3.up) * Quaternion.AngleAxis(0, Vector3.up), missileTarget);
        LaunchMissile(mechCharacterStats.characterSpec.turretRotation.position, mechCharacterStats.characterSpec.turretRotation.rotation * Quaternion.LookRotation(Vector3.up) * Quaternion.AngleAxis(10, Vector3.up), missileTarget);
        LaunchMissile(mechCharacterStats.characterSpec.turretRotation.position, mechCharacterStats.characterSpec.turretRotation.rotation * Quaternion.LookRotation(Vector3.up) * Quaternion.AngleAxis(-10, Vector3.up), missileTarget);
        secondaryWeapon--;
        if (secondaryWeapon <= 0)
        {
            UI_Sounds.uiSounds.MissileDepleted();
        }
        SecondaryWeaponUIUpdate();
    }

    /// <summary>
    /// Runs on every client; it sets cloaked and schedules UnCloak after cloakTime, while
    /// ManageLateUpdate applies the visuals. Only the owner runs the power bar and ability sound.
    /// </summary>
    [PunRPC]
    private void Cloak()
    {
        cloaked = true;
        if (photonView.isMine)
        {
            timeRemaining = 0;
            StartCoroutine(SecondaryUIDeplete(mechCharacterStats.characterSpec.cloakTime));
            UI_Sounds.uiSounds.AbilityActivated();
        }
        Invoke(StaticStrings.Strings.UnCloak, mechCharacterStats.characterSpec.cloakTime);
        effectsAudio.clip = audioFadeIn;
        effectsAudio.Play();
    }

    /// <summary>
    /// Cancels the pending timer so an early call, as from disableClientPlayer, is not followed by
    /// a second one.
    /// </summary>
    [PunRPC]
    public void UnCloak()
    {
        CancelInvoke(StaticStrings.Strings.UnCloak);
        cloaked = false;
        if (photonView.isMine)
        {
            UI_Sounds.uiSounds.AbilityOffline();
        }
        effectsAudio.clip = audioFadeOut;
        effectsAudio.Play();
    }

    private void PlayerMaterial(Material material)
    {
        for (int i = 0; i < ChangeMaterialMultiplayer.Length; i++)
        {
            ChangeMaterialMultiplayer[i].material = material;
        }
    }

    /// <summary>
    /// The shield also lasts cloakTime; cancelling any pending hide first makes a reuse restart the
    /// full timer.
    /// </summary>
    [PunRPC]
    private void ShieldUse()
    {
        if (photonView.isMine)
        {
            UI_Sounds.uiSounds.AbilityActivated();
        }
        shielded = true;
        mechShield.SetActive(true);
        timeRemaining = 0;
        StartCoroutine(SecondaryUIDeplete(mechCharacterStats.characterSpec.cloakTime));
        CancelInvoke(StaticStrings.Strings.ShieldHide);
        Invoke(StaticStrings.Strings.ShieldHide, mechCharacterStats.characterSpec.cloakTime);
        effectsAudio.clip = audioFadeIn;
        effectsAudio.Play();
    }

    /// <summary>
    /// Maps the remaining fraction onto a fill between 0.051 and 0.449: full time gives 0.449, half
    /// gives 0.25, none gives 0.051. It stops when time runs out or when neither cloak nor shield
    /// is active.
    /// </summary>
    private IEnumerator SecondaryUIDeplete(float time)
    {
        yield return null;
        maxTime = time;
        timeRemaining = time;
        secondaryPower.enabled = true;
        while (timeRemaining > 0 && (cloaked || shielded))
        {
            timeRemaining -= Time.deltaTime;
            secondaryPower.fillAmount = Mathf.Lerp(0.051f, 0.449f, timeRemaining / maxTime);
            yield return null;
        }
        secondaryPower.enabled = false;
    }

    [PunRPC]
    public void ShieldHide()
    {
        if (photonView.isMine)
        {
            UI_Sounds.uiSounds.AbilityOffline();
        }
        CancelInvoke(StaticStrings.Strings.ShieldHide);
        shielded = false;
        mechShield.SetActive(false);
        effectsAudio.clip = audioFadeOut;
        effectsAudio.Play();
    }

    /// <summary>
    /// Only exact values of 3, 2, 1 and 0 change the fill; any other value leaves it as it was.
    /// </summary>
    private void SecondaryWeaponUIUpdate()
    {
        if (missileIcon != null)
        {
            if (secondaryWeapon == 3)
            {
                missileIcon.fillAmount = 1;
            }
            if (secondaryWeapon == 2)
            {
                missileIcon.fillAmount = 0.75f;
            }
            if (secondaryWeapon == 1)
            {
                missileIcon.fillAmount = 0.4f;
            }
            if (secondaryWeapon == 0)
            {
                missileIcon.fillAmount = 0;
            }
        }
    }
    /// <summary>
    /// Takes the missile from LeanPool; parentController lets the missile report its impact back
    /// through MissileHit.
    /// </summary>
    private void LaunchMissile(Vector3 position, Quaternion rotation, Vector3 targetPosition)
    {
        var missile = Lean.LeanPool.Spawn(missileLarge, position, rotation);
        MissileLarge missileComponent = missile.GetComponent<MissileLarge>();
        missileComponent.targetPosition = targetPosition;
        missileComponent.parentController = this;
    }

    /// <summary>
    /// For example, uiMinSize 0.2, uiMaxSize 1 and 5 of 10 rounds give 0.6; Mathf.Lerp clamps, so
    /// zero or negative ammo stays at uiMinSize.
    /// </summary>
    private void UpdateAmmo()
    {
        ammoValue.fillAmount = Mathf.Lerp(uiMinSize, uiMaxSize, ammo / mechCharacterStats.characterSpec.weaponAmount);
    }

    /// <summary>
    /// Called repeatedly at fireRate. The count drops before firing, so with weaponAmount 3 the
    /// calls leave 2 and 1 and fire, and the third call reaches 0, fires nothing and starts a
    /// reload lasting weaponReload seconds.
    /// </summary>
    private void Shoot()
    {
        if (reloading)
        {
            return;
        }

        ammo--;
        if (ammo <= 0)
        {
            reloading = true;
            ammoReload.fillAmount = 0;
            ammoReload.enabled = true;
            mechCharacterStats.characterSpec.particleFireSystem.Reload();
            Invoke(StaticStrings.Strings.Reload, mechCharacterStats.characterSpec.weaponReload);
            if (photonView.isMine)
            {
                UI_Sounds.uiSounds.Reloading();
            }
            return;
        }

        // Since the index is advanced first, a run starting from 0 fires its first shot from
        // barrel 1.
        currentBarrel++;
        if (currentBarrel >= mechCharacterStats.characterSpec.barrelPosition.Length)
        {
            currentBarrel = 0;
        }

        // The muzzle mesh stays on until NoShoot turns all of them off.
        mechCharacterStats.characterSpec.barrelMesh[currentBarrel].enabled = true;

        mechCharacterStats.characterSpec.projectileParticle.transform.position = mechCharacterStats.characterSpec.barrelPosition[currentBarrel].position;
        mechCharacterStats.characterSpec.projectileParticle.transform.rotation = mechCharacterStats.characterSpec.barrelPosition[currentBarrel].rotation;

        mechCharacterStats.characterSpec.particleFireSystem.Fire(mechCharacterStats.characterSpec.weaponStrength);
    }

    /// <summary>
    /// Invoked weaponReload seconds after the magazine runs empty.
    /// </summary>
    private void Reload()
    {
        reloading = false;
        ammo = mechCharacterStats.characterSpec.weaponAmount;
        ammoReload.enabled = false;
    }

    /// <summary>
    /// barrelMesh must hold at least as many entries as barrelPosition.
    /// </summary>
    public void NoShoot()
    {
        shooting = false;
        CancelInvoke(StaticStrings.Strings.Shoot);
        for (int i = 0; i < mechCharacterStats.characterSpec.barrelPosition.Length; i++)
        {
            mechCharacterStats.characterSpec.barrelMesh[i].enabled = false;
        }
    }

    /// <summary>
    /// Speed relative to the current move speed: 1.5 units/s with moveSpeed 3 and scale 0.5 gives
    /// 1. Inside FixedUpdate, Time.deltaTime returns the fixed step.
    /// </summary>
    void FixedUpdate()
    {
        velocity = ((transform.position - previousPosition) / Time.deltaTime).magnitude;
        velocity = velocity / (moveSpeed * transform.localScale.x);
        previousPosition = transform.position;
    }

    /// <summary>
    /// Damages every collider on missileMask within missileRange of the impact except Untagged
    /// ones, each of which must carry a Health component.
    /// </summary>
    public void MissileHit(Vector3 position)
    {
        Collider[] enemies = Physics.OverlapSphere(position, missileRange, missileMask);
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].CompareTag(StaticStrings.Strings.Untagged))
            {
                continue;
            }
            enemies[i].GetComponent<Health>().Hit(missilePower);
        }
    }

    /// <summary>
    /// Skipped until the model is active; it drives visuals on every client from the synced state
    /// and the measured velocity.
    /// </summary>
    public void ManageLateUpdate()
    {
        if (!active)
        {
            return;
        }

        //ANIMATION + WHEEL
        //SHADOW //WHEEL ROTATION
        
        if (velocity > 0)
        {
            RaycastHit hit;
            // Short ray from 0.2 above the origin; on a miss, groundRotation keeps its last value.
            if (Physics.Raycast(transform.position + new Vector3(0, 0.2f, 0), -transform.up, out hit, 0.5f, shadowLayerMask))
            {
                groundRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
            }

            distanceTravelled -= Time.deltaTime * (velocity * mechCharacterStats.characterSpec.wheelRotationmultiplier);
            if (mechCharacterStats.characterSpec.wheelObjects.Length > 0)
            {   
                for (int i = 0; i < mechCharacterStats.characterSpec.wheelObjects.Length; i++)
                {
                    mechCharacterStats.characterSpec.wheelObjects[i].transform.localRotation = Quaternion.Euler(distanceTravelled, 0, 0);
                }
            }
            
        }
        // The blend value eases toward velocity at 10 × deltaTime per frame.
        mechCharacterStats.characterSpec.animator.SetFloat(stringMagnitudeHash, Mathf.Lerp(mechCharacterStats.characterSpec.animator.GetFloat(stringMagnitudeHash), velocity, Time.deltaTime * 10));
        mechCharacterStats.characterSpec.animator.SetBool(stringFireHash, shooting);
        mechCharacterStats.characterSpec.animator.SetBool(stringAliveHash, playerSyncHealth.alive);
        

        if (photonView.isMine)
        {
            // A zero vector is skipped, since Quaternion.LookRotation cannot use one.
            if (lookDirection != new Vector3(0, 0, 0))
            {
                lookDirectionTransform.rotation = Quaternion.Lerp(lookDirectionTransform.rotation, Quaternion.LookRotation(lookDirection), Time.deltaTime * rotationSpeed);
            }
            if (moveInput.magnitude > 0.1f)
            {
                playerRotationPoint.rotation = Quaternion.Lerp(playerRotationPoint.rotation, groundRotation * Quaternion.LookRotation(moveDirection), Time.deltaTime * rotationSpeed);
            }
        }
        // The turret takes only yaw, the gun takes the full aim, and the shield follows the
        // turret.
        mechCharacterStats.characterSpec.turretRotation.rotation = Quaternion.Euler(new Vector3(0, lookDirectionTransform.rotation.eulerAngles.y, 0));
        if (shielded)
        {
            mechShield.transform.rotation = mechCharacterStats.characterSpec.turretRotation.rotation;
        }
        mechCharacterStats.characterSpec.gunRotation.rotation = Quaternion.Euler(new Vector3(lookDirectionTransform.rotation.eulerAngles.x, lookDirectionTransform.rotation.eulerAngles.y, lookDirectionTransform.rotation.eulerAngles.z));
        // The movement sound's pitch follows normalized speed, so it is silent at rest.
        moveAudio.pitch = Mathf.Lerp(moveAudio.pitch, velocity, Time.deltaTime * 2); 

        // Cloak visuals only apply while the gun is idle: firing while cloaked restores them with
        // cloaked still true, and they come back when firing stops. The owner sees the cloak
        // material with wheels and tracks hidden; other clients hide cloakHiddenObjects. The
        // Cloaked tag takes the mech out of other clients' "Enemy" searches.
        if (cloaked == true && !shooting && !cloakActivated)
        {
            gameObject.tag = StaticStrings.Strings.Cloaked;
            cloakActivated = true;
            if (photonView.isMine)
            {
                PlayerMaterial(cloakMaterial);
                for (int i = 0; i < mechCharacterStats.characterSpec.wheelObjects.Length; i++)
                {
                    mechCharacterStats.characterSpec.wheelObjects[i].SetActive(false);
                }
                for (int i = 0; i < mechCharacterStats.characterSpec.trackObjects.Length; i++)
                {
                    mechCharacterStats.characterSpec.trackObjects[i].SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < mechCharacterStats.characterSpec.cloakHiddenObjects.Length; i++)
                {
                    mechCharacterStats.characterSpec.cloakHiddenObjects[i].SetActive(false);
                }
            }
        }
        else if ((cloaked == false && cloakActivated == true) || (shooting && cloakActivated))
        {
            gameObject.tag = myTag;
            cloakActivated = false;
            if (photonView.isMine)
            {
                PlayerMaterial(normalMaterial);
                for (int i = 0; i < mechCharacterStats.characterSpec.wheelObjects.Length; i++)
                {
                    mechCharacterStats.characterSpec.wheelObjects[i].SetActive(true);
                }
                for (int i = 0; i < mechCharacterStats.characterSpec.trackObjects.Length; i++)
                {
                    mechCharacterStats.characterSpec.trackObjects[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < mechCharacterStats.characterSpec.cloakHiddenObjects.Length; i++)
                {
                    mechCharacterStats.characterSpec.cloakHiddenObjects[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Writes reloading and then shoot, and reads them in the same order; the received shoot drives
    /// firing on remote copies in ManageUpdate.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(reloading);
            stream.SendNext(shoot);
        }
        else
        {
            reloading = (bool)stream.ReceiveNext();
            shoot = (bool)stream.ReceiveNext();
        }
    }
}
