/*
 * On enable, the object is pushed half a unit back along its local forward axis and then eased
 * toward its original position on each managed frame. Disabling it snaps it back home.
 */
using UnityEngine;

public class Map_Move : MonoBehaviour, IManagedUpdated
{
    Vector3 startPosition;
    float startOffset = -0.5f;
    private float speed = 1f;

    private void OnEnable() 
    {
        ManagedUpdate.Instance.Register(this);
        startPosition = transform.position;
        transform.Translate(Vector3.forward * startOffset, Space.Self);
    }

    public void ManageUpdate()
    {
        // Each frame closes a deltaTime*speed fraction of the remaining gap, about 1/60 at 60 fps,
        // so the motion slows as it nears the start.
        transform.position = Vector3.Lerp(transform.position, startPosition, Time.deltaTime * speed);
    }

    private void OnDisable() 
    {
        ManagedUpdate.Instance.Unregister(this);
        transform.position = startPosition;
    }

}
