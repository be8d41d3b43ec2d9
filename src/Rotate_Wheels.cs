/*
 * Turns the object about its local x axis at the animator's Magnitude float times multiplier,
 * accumulating the angle in offset.
 */
using UnityEngine;

public class Rotate_Wheels : MonoBehaviour, IManagedUpdated
{
    public Animator animator;

    [SerializeField]
    private float offset;

    public float multiplier = 1f;

    private void Start()
    {
        offset = 0f;
    }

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
        offset -= Time.deltaTime * animator.GetFloat("Magnitude") * multiplier;
        // Rewrites the whole local rotation, so y and z stay at 0.
        base.transform.localRotation = Quaternion.Euler(offset, 0f, 0f);
    }
}
