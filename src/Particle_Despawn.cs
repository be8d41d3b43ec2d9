/*
 * Returns a finished particle effect to LeanPool. Each managed update checks whether the particle
 * system has stopped, then despawns pooledPrefab if it is set, or this object otherwise.
 */
using UnityEngine;
using Lean;

public partial class Particle_Despawn : MonoBehaviour, IManagedUpdated {

    ParticleSystem particleSys;
    [SerializeField]
    GameObject pooledPrefab;

	private void OnEnable()
    {
        // Looked up on every enable, before the first ManageUpdate reads it.
        particleSys = this.gameObject.GetComponent<ParticleSystem>();
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        if (particleSys.isStopped == true)
        {
            if (pooledPrefab != null)
            {
                LeanPool.Despawn(pooledPrefab, 0);
            }
            else
            {
                LeanPool.Despawn(this.gameObject, 0);
            }
        }
    }
}
