using UnityEngine;
using Lean;
using static StaticStrings;

public partial class Projectile : MonoBehaviour, IManagedUpdated
{
    [SerializeField] private LayerMask layerMask;
    private Vector3 origin;
    [SerializeField] private float raycastAdvance = 1;
    [SerializeField] private float speed = 0.1f;
    [SerializeField] private float power = 10;
    [SerializeField] private float distance = 2;
    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private GameObject impactPrefab;

    private void OnEnable()
    {
        // Registered only while enabled, so pooled projectiles sitting inactive get no
        // ManageUpdate calls.
        ManagedUpdate.Instance.Register(this);
        // The travel limit is measured from where the projectile spawns each time it is taken from
        // the pool.
        origin = transform.position;
        projectilePrefab.SetActive(true);
        impactPrefab.SetActive(false);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        // Despawn if projectile gets to far.
        if (Vector3.Distance(origin, transform.position) > distance)
        {
            // Despawning does not stop the rest of this update, so the projectile may still move
            // or hit once this frame.
            LeanPool.Despawn(gameObject, 0);
        }

        // Moves the Projectile
        Vector3 moveAmount = transform.forward * Time.deltaTime * speed;

        // Uses a raycast to follow the projectiles path and make sure it doesnt go through any walls or players.
        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, moveAmount.magnitude * raycastAdvance, layerMask))
        {
            // Untagged hits are ignored: the projectile flies on through them.
            if(hit.collider.tag == Strings.Untagged)
            {
                transform.position += moveAmount;
                return;
            }
            // Only these four tags take damage; any other tagged hit just triggers the impact.
            if (hit.collider.tag == Strings.Enemy || hit.collider.tag == Strings.Player || hit.collider.tag == Strings.Cloaked || hit.collider.tag == Strings.Shield)
            {
                // If its a player call Hit(power) on the player.
                hit.collider.SendMessage(Strings.Hit, power);
            }
            // Despawn and blow up
            ProjectileDestroy();
        }
        else
        {
            // Movement happens only when nothing tagged is hit, so the projectile never steps past
            // such a collider.
            transform.position += moveAmount;
        }
    }

    /// <summary>
    /// Switches visuals and stops the updates, so the projectile hits once; the pooled object stays
    /// active until its impact despawns it.
    /// </summary>
    private void ProjectileDestroy()
    {
        ManagedUpdate.Instance.Unregister(this);
        projectilePrefab.SetActive(false);
        impactPrefab.SetActive(true);
    }
}
