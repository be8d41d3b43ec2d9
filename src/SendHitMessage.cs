/*
 * Passes a hit to the Health on rigidBody's object, scaled by hitMultiplier (10 × 1.5 gives 15);
 * with no rigidBody the hit is ignored.
 */
using UnityEngine;

public class SendHitMessage : MonoBehaviour
{
    [SerializeField]
    private Rigidbody rigidBody;

    [SerializeField]
    private float hitMultiplier = 1f;

    public void Hit(float hitAmount)
    {
        if (rigidBody != null)
        {
            rigidBody.GetComponent<Health>().Hit(hitAmount * hitMultiplier);
        }
    }
}
