/*
 * While enabled, moves the shared raycast pointer under this object, keeping its local position
 * and rotation, and hands it back to its previous parent when disabled.
 */
using UnityEngine;

public class MoveRaycastPointer : MonoBehaviour {

    Transform originalTransform;

    void OnEnable()
    {
        originalTransform = RayCast_Pointer.raycastPointer.transform.parent;
        RayCast_Pointer.raycastPointer.transform.SetParent(this.transform, false);
    }

    void OnDisable()
    {
        RayCast_Pointer.raycastPointer.transform.SetParent(originalTransform, false);
    }
}
