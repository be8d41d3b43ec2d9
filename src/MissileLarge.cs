/*
 * Steers a pooled missile. It flies straight along its forward axis, and after turnDelay seconds
 * it starts turning toward targetPosition while that target slowly sinks. A short raycast ahead
 * detects impact, which spawns the explosion, reports the hit point to the firing controller and
 * returns the missile to the pool.
 */
using UnityEngine;
using Lean;

public partial class MissileLarge : MonoBehaviour, IManagedUpdated {

    public Vector3 targetPosition;

    [SerializeField]
    LayerMask layerMask;
    [SerializeField]
    GameObject explosion;

    bool maxHeight = false;

    public float damage = 1;
    public float turnDelay = 1;

    public float turnspeed = 10;
    public float moveSpeed = 1;

    public MechPlayerController parentController;

    private void Awake()
    {
        
    }

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
        // Reset on every spawn because LeanPool reuses instances; Turn flips it after turnDelay
        // seconds.
        maxHeight = false;

        Invoke("Turn", turnDelay);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    void Turn()
    {
        maxHeight = true;
    }

    public void ManageUpdate()
    {
        if (PhotonNetworkManager.photonNetworkManager.localPlayer == null)
        {
            LeanPool.Despawn(this.gameObject);
            return;
        }

        transform.Translate(0, 0, Time.deltaTime * moveSpeed);

        if (maxHeight == true)
        {
            // Lowers the aim point by 0.1 units per second.
            targetPosition.y -= 0.1f * Time.deltaTime;

            // Each frame covers the fraction dt × turnspeed of the remaining angle, e.g. 0.02 s ×
            // 10 = 0.2.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(targetPosition - transform.position), Time.deltaTime * turnspeed);
        }

        RaycastHit hit;
        // Looks only 0.2 units ahead, on layerMask layers only.
        if (Physics.Raycast(transform.position, transform.forward, out hit, 0.2f, layerMask))
        {

            if (explosion != null)
            {
                LeanPool.Spawn(explosion, transform.position + new Vector3(0, -0.1f, 0), Quaternion.identity);
            }

            if(parentController!=null)
            {
                parentController.MissileHit(hit.point);
            }

            LeanPool.Despawn(this.gameObject);
        }
    }
}
