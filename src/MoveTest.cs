/*
 * Drives an Animator from movement input on each managed update.
 */
using UnityEngine;

public class MoveTest : MonoBehaviour, IManagedUpdated
{
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public Vector3 movement;

    public void ManageUpdate()
    {
        // Axes are read in camera space, turned into world space, then into this object's local
        // space. With the camera facing the same way as the object, full forward input gives X 0,
        // Z 1 and MAG 1.
        movement = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        movement = Camera.main.transform.TransformDirection(movement);
        movement = transform.InverseTransformDirection(movement);

        animator.SetFloat("MAG", movement.magnitude);
        animator.SetFloat("X", movement.x);
        animator.SetFloat("Z", movement.z);
    }
}
