/*
 * Holds per-mech tuning values and part references. On Awake it forces the special to Mortars in
 * offline mode, gives the mech its own projectile particle copy and looks up the barrel renderers.
 */
using UnityEngine;

public class Character_Spec : MonoBehaviour {

	public enum Power{
		Mortars,
		Cloak,
		Shield,
	}

	public float driveSpeed = 10;
	public float walkSpeed = 5;
	public float maxHealth = 1000;
	public float weaponReload = 2;
	public float weaponStrength = 20;
	public float weaponAmount = 50;
	public float fireRate = 0.1f;
	public float wheelRotationmultiplier = -200;
	public ParticleSystem projectileParticle;
	public AudioSource audioSourceProjectile;
	public AudioClip[] soundSourceProjectile;
	public Power special;

	public float cloakTime = 3;
	public float lockSpeed = 1;
    
	public Transform turretRotation;
	public Transform gunRotation;
	public Transform[] barrelPosition;
	public MeshRenderer[] barrelMesh;
	public GameObject[] wheelObjects;
	public GameObject[] trackObjects;
	public GameObject[] cloakHiddenObjects;
    public Animator animator;
	public AudioClip walkingSound;
	public AudioClip drivingSound;
	public Particle_Fire_System particleFireSystem;
	void Awake(){
		if (PhotonNetwork.offlineMode) {
			special = Power.Mortars;
		}
		// The prefab reference is replaced by a new instance, so each mech gets its own particle
		// system, and the fire-system component is read from that copy.
		projectileParticle = Instantiate(projectileParticle, new Vector3(0,0,0), Quaternion.identity);
		particleFireSystem = projectileParticle.gameObject.GetComponent<Particle_Fire_System> ();
		projectileParticle.transform.parent = transform;
		// Scale and position are reset after parenting so the copy sits at the mech's origin at
		// unit scale, whatever the parent's transform is.
		projectileParticle.transform.localScale = new Vector3(1,1,1);
		projectileParticle.transform.localPosition = new Vector3 (0, 0, 0);

		// Any barrelMesh assigned in the inspector is overwritten with one renderer per barrel,
		// taken from each barrel's first child. Every barrel transform therefore needs a child, or
		// GetChild throws.
		barrelMesh = new MeshRenderer[barrelPosition.Length];
		for (int i=0; i < barrelPosition.Length; i++) {
			barrelMesh [i] = barrelPosition [i].GetChild (0).GetComponent<MeshRenderer> ();
		}
	}
}
