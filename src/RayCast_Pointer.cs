/*
 * Each late update casts a pointer ray along the object's forward axis and publishes the result
 * through the static raycastPointer: whether it hit, which collider, and where the HitPoint
 * transform sits. The ray start is pushed past the section sphere shared through CustomShaders.
 * Hits near that sphere's centre are kept, while farther ones are recast from the real origin with
 * a second layer mask.
 */
using UnityEngine;

public class RayCast_Pointer : MonoBehaviour
{
    public static RayCast_Pointer raycastPointer;

    [SerializeField]
    private LayerMask aimLayerMask;

    [SerializeField]
    private LayerMask aimLayerMaskNoGameObjects;

    public Transform hitPointTransform;

    public bool hit;

    public Collider hitObject;

    [SerializeField]
    private float rayDistance = 4f;

    [SerializeField]
    private float rayIgnoreDistance = 1f;

    [SerializeField]
    private float rayExtraOffset = 0.2f;

    [SerializeField]
    private Transform TouchRightHand;

    [SerializeField]
    private Vector3 originalOffset;

    private Transform parent;

    public bool laserEnabled;

    private void Awake()
    {
        raycastPointer = this;
        hitPointTransform = GameObject.Find("HitPoint").transform;
        parent = base.transform.parent;
    }

    private void LateUpdate()
    {
        float distanceToSection = Vector3.Distance(base.transform.position, CustomShaders.sectionPoint);
        // Example: 5 units from the section point, with cullingOffset 4 and extra 0.2, the start
        // is 1.2 units ahead; closer than 3.8 units, the start moves behind the object.
        float rayStartOffset = distanceToSection - CustomShaders.cullingOffset + rayExtraOffset;
        Vector3 origin = base.transform.position + base.transform.forward.normalized * rayStartOffset;
        if (PhotonNetworkManager.photonNetworkManager.paused)
        {
            origin = base.transform.position;
        }
        RaycastHit hitInfo;
        if (Physics.Raycast(origin, base.transform.forward, out hitInfo, rayDistance, aimLayerMask))
        {
            // The hit's horizontal distance from the section point.
            float horizontalDistance = (new Vector2(CustomShaders.sectionPoint.x, CustomShaders.sectionPoint.z) - new Vector2(hitInfo.point.x, hitInfo.point.z)).magnitude;
            // A hit beyond cullingOffset + rayIgnoreDistance horizontally, for example past 5
            // units with 4 and 1, is replaced by a ray from the true position using
            // aimLayerMaskNoGameObjects.
            if (horizontalDistance > CustomShaders.cullingOffset + rayIgnoreDistance)
            {
                if (Physics.Raycast(base.transform.position, base.transform.forward, out hitInfo, rayDistance, aimLayerMaskNoGameObjects))
                {
                    hit = true;
                    hitObject = hitInfo.collider;
                    hitPointTransform.position = hitInfo.point;
                    hitPointTransform.rotation = base.transform.rotation;
                }
                else
                {
                    hit = false;
                    hitObject = null;
                    // With no hit, the marker rests rayDistance ahead along its parent's local z
                    // axis.
                    hitPointTransform.localPosition = new Vector3(0f, 0f, rayDistance);
                }
            }
            else
            {
                hit = true;
                hitObject = hitInfo.collider;
                hitPointTransform.position = hitInfo.point;
                hitPointTransform.rotation = base.transform.rotation;
            }
        }
        else
        {
            hit = false;
            hitObject = null;
            hitPointTransform.localPosition = new Vector3(0f, 0f, rayDistance);
        }
    }
}
