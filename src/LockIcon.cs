using UnityEngine;

/// <summary>
/// The lock-on marker: it follows its target and locks once the player has kept the same target
/// for the mech's lockSpeed seconds.
/// </summary>
public class LockIcon : MonoBehaviour, IManagedUpdated
{
    public Collider currentTarget;
    public bool locked;
    private float targetTime;

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    /// <summary>
    /// A new target restarts the lock; null clears it.
    /// </summary>
    public void SetTarget(Collider target)
    {
        if (target != currentTarget)
        {
            currentTarget = target;
            targetTime = Time.time;
            locked = false;
        }
        ManageUpdate();
    }

    public void ManageUpdate()
    {
        if (currentTarget == null)
        {
            locked = false;
            return;
        }
        transform.position = currentTarget.transform.position;
        locked = Time.time - targetTime >= PhotonNetworkManager.photonNetworkManager.localPlayer.mechCharacterStats.characterSpec.lockSpeed;
    }
}
