/*
 * Restarts this object every managed update while the clipping sphere's lerp is below 0.5.
 */
using UnityEngine;

public class StopParticleLerpLink : MonoBehaviour, IManagedUpdated
{
    ParticleSystem particles;

    void Start()
    {
        particles = GetComponent<ParticleSystem>();
    }


    void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }
    void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        // Deactivating and reactivating runs OnDisable and then OnEnable, which unregisters and
        // re-registers this component with ManagedUpdate.
        if (Sphere_Section.sphere_Section.lerp < .5f)
        {
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
    }


}
