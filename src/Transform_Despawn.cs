/*
 * While enabled and registered with ManagedUpdate, the object moves toward moveTarget at 60 units
 * per second. It goes back to the Lean pool once it arrives, or on the first update if moveTarget
 * is the zero vector.
 */
using UnityEngine;

public class Transform_Despawn : MonoBehaviour, IManagedUpdated {
    float timeTrigger;
    public Vector3 moveTarget;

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
        transform.position = Vector3.MoveTowards(transform.position, moveTarget, 60 * Time.deltaTime);

        // A zero moveTarget counts as no destination and despawns at once.
        if (transform.position == moveTarget || moveTarget == new Vector3(0, 0, 0))
        {
            Lean.LeanPool.Despawn(this.gameObject);
        }
    }
}
