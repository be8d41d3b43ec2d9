/*
 * Fires particle projectiles and applies their damage. Fire plays a random shot sound, stores the
 * power and emits one particle rotated to match this transform. Damage then takes one of two
 * paths. With a hitParticle set, FixedUpdate takes the first live hit particle each physics step
 * and calls Hit at its position, which damages each distinct rigidbody in range. Without one,
 * OnParticleCollision damages the struck object directly. Either way, HitCharacter applies power
 * to the object's Health unless the object is Untagged.
 */
using System.Collections.Generic;
using UnityEngine;

public class Particle_Fire_System : MonoBehaviour {

    [SerializeField]
    AudioSource audioSourceProjectile;
    [SerializeField]
    AudioSource audioSourceImpact;

    [SerializeField]
    AudioClip[] soundSourceProjectile;
    [SerializeField]
    AudioClip[] soundSourceImpact;
    [SerializeField]
    AudioClip[] soundSourceHit;

    [SerializeField]
    AudioClip soundWaterHit;
    [SerializeField]
    AudioClip soundReload;

    public bool firing;

    public float fireRate = 0.1f;

    public float power = 10f;

    ParticleSystem myParticleSystem;

    void Awake()
    {
        // These replace whatever was assigned in the inspector: the projectile source comes from
        // this object and the impact source from its first child.
        audioSourceProjectile = GetComponent<AudioSource>();
        audioSourceImpact = this.transform.GetChild(0).gameObject.GetComponent<AudioSource>();

        myParticleSystem = GetComponent<ParticleSystem>();

        // for hit detection
        if (hitParticle != null)
        {
            // The buffer is sized to the hit system's capacity so GetParticles can fill it without
            // allocating.
            m_Particles = new ParticleSystem.Particle[hitParticle.maxParticles];
        }
    }

    public void Reload()
    {
        audioSourceProjectile.clip = soundReload;
        audioSourceProjectile.Play();
    }

    public void Fire(float firePower)
    {
        audioSourceProjectile.clip = soundSourceProjectile[Random.Range(0, soundSourceProjectile.Length)];
        // Kept for later hits, so every hit uses the power from the most recent Fire.
        power = firePower;
        audioSourceProjectile.Play();

        // Euler angles are converted from degrees to the radians startRotation3D expects, e.g. 90°
        // becomes π/2 ≈ 1.571.
        myParticleSystem.startRotation3D = new Vector3(transform.rotation.eulerAngles.x * Mathf.PI / 180f, transform.rotation.eulerAngles.y * Mathf.PI / 180f, transform.rotation.eulerAngles.z * Mathf.PI / 180f);
        myParticleSystem.Emit(1);
    }

    [SerializeField]
    LayerMask hitLayerMask;
    [SerializeField]
    float hitRange = 1;
    /// <summary>
    /// Damage goes once to each rigidbody object with a collider inside the hitRange sphere.
    /// </summary>
    public void Hit(Vector3 position)
    {
        Collider[] hitColliders = Physics.OverlapSphere(position, hitRange, hitLayerMask);
        HashSet<Rigidbody> hitBodies = new HashSet<Rigidbody>();
        for (int i = 0; i < hitColliders.Length; i++)
        {
            // Add returns false for a body already seen, and that is what limits damage to once
            // per body.
            if (hitBodies.Add(hitColliders[i].attachedRigidbody))
                HitCharacter(hitColliders[i].attachedRigidbody.gameObject);
        }
    }

    Vector3 hitPosition;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (m_Particles != null)
        {
          // The last hit sphere is drawn only when the hit buffer exists.
          Gizmos.DrawWireSphere(hitPosition, hitRange);
        }
    }

    void FixedUpdate()
    {
        if (hitParticle != null)
        {
            // GetParticles is allocation free because we reuse the m_Particles buffer between updates
            int numParticlesAlive = hitParticle.GetParticles(m_Particles);

            // Change only the particles that are alive
            if (numParticlesAlive > 0)
            {
                // Only the first live particle is used in each physics step; its position is also
                // kept for the gizmo.
                Hit(m_Particles[0].position);
                hitPosition = m_Particles[0].position;
                m_Particles[0].remainingLifetime = 0;
                hitParticle.SetParticles(m_Particles, 0);
                
            }
        }
    }

    void HitSound()
    {
        // A clip that is already playing is not cut off, so quick repeated impacts play one sound
        // at a time.
        if (audioSourceImpact.isPlaying == false)
        {
            audioSourceImpact.clip = soundSourceHit[Random.Range(0, soundSourceHit.Length)];
            audioSourceImpact.Play();
        }
    }

    void HitCharacter(GameObject other)
    {
        // Untagged objects take no damage; any other object must have a Health component.
        if (other.CompareTag(StaticStrings.Strings.Untagged))
            return;

        other.GetComponent<Health>().Hit(power);
    }

    // we only need credit hit when theres no particle attached to the missile
    void OnParticleCollision(GameObject other)
    {
        HitSound();

        // The sound plays on every collision, but damage is applied here only when no hitParticle
        // handles it through Hit.
        if (hitParticle == null)
        {
            HitCharacter(other);
        }
    }

    [SerializeField]
    ParticleSystem hitParticle;

    ParticleSystem.Particle[] m_Particles;
}
