/*
 * Spins the object every managed update by rotationAxis degrees per second about each local axis,
 * scaled by frame time.
 */
using UnityEngine;

public class Rotate_Repeat : MonoBehaviour, IManagedUpdated
{
    public Vector3 rotationAxis;

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        base.transform.Rotate(rotationAxis * Time.deltaTime);
    }
}
