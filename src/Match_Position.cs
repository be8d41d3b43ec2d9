/*
 * Copies a target's position onto this object after each frame's updates, and uses the main camera
 * when no target is assigned.
 */
using UnityEngine;

public class Match_Position : MonoBehaviour
{
    public Transform targetPosition;

    void OnEnable()
    {
        if (targetPosition == null)
        {
            targetPosition = Camera.main.transform;
        }
    }

    void LateUpdate()
    {
        transform.position = targetPosition.position; 
    }
}
