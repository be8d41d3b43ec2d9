/*
 * Wanders the object around the local position it held when enabled. SetPosition runs every
 * interval seconds and picks a target inside a sphere of radius range around that point.
 * ManageUpdate then eases the object toward that target on each managed tick.
 */
using UnityEngine;

public class RandomMove : MonoBehaviour, IManagedUpdated
{
    private Vector3 target;

    private Vector3 startPosition;

    [SerializeField]
    private float range = 1f;

    [SerializeField]
    private float interval = 4f;

    [SerializeField]
    private float speed = 0.25f;

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
        // This is read again on every enable, so after a disable partway through a move, the new
        // centre is the displaced position.
        startPosition = base.transform.localPosition;
        InvokeRepeating("SetPosition", 0f, interval);
    }

    private void SetPosition()
    {
        target = startPosition + Random.insideUnitSphere * range;
    }

    public void ManageUpdate()
    {
        // Each tick covers deltaTime × speed of the remaining gap: at 60 fps and speed 0.25 that
        // is about 0.4 %, so the motion slows as the target nears.
        base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, target, Time.deltaTime * speed);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
        CancelInvoke("SetPosition");
    }
}
